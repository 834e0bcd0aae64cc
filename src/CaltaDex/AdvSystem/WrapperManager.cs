namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// The adventure's command wrappers.
	/// </summary>
	public class WrapperManager
	{
		public GraphicWrapper GraphicWrapper { get; } = new GraphicWrapper();

		public SelectWrapper SelectWrapper { get; } = new SelectWrapper();

		public ReplayModeWrapper ReplayModeWrapper { get; } = new ReplayModeWrapper();

		public SetCommandWrapper SetCommandWrapper { get; } = new SetCommandWrapper();
	}

	/// <summary>
	/// The adventure's graphics (backgrounds, characters).
	/// </summary>
	public class GraphicWrapper
	{
		// 表示中の画像をすべて破棄
		public void Destroy()
		{
			throw new global::System.NotImplementedException();
		}
	}

	/// <summary>
	/// The adventure's choice menu.
	/// </summary>
	public class SelectWrapper
	{
		// 選択肢メニューを削除
		public void DeleteMenu()
		{
			throw new global::System.NotImplementedException();
		}
	}

	/// <summary>
	/// Replay mode (a scene replayed from the gallery).
	/// </summary>
	public class ReplayModeWrapper
	{
		private bool replayMode = false;

		public bool GetReplayMode()
		{
			return replayMode;
		}

		public void SetReplayMode(bool mode)
		{
			replayMode = mode;
		}
	}

	/// <summary>
	/// The set commands.
	/// </summary>
	public class SetCommandWrapper
	{
		public CommandManager CommandManager { get; } = new CommandManager();
	}

	/// <summary>
	/// The command states.
	/// </summary>
	public class CommandManager
	{
		public SetTextCurrentValue TextCurrentValue { get; } = new SetTextCurrentValue();
	}
}

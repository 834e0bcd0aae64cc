using UnityEngine;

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
	/// The adventure's graphics: the GraphicController object, which the adventure creates and
	/// which outlives it until the next screen (the map and the battle remove it too).
	/// </summary>
	public class GraphicWrapper
	{
		// 画像の表示先の名前
		public const string GraphicControllerName = "GraphicController";

		// 表示中の画像をすべて破棄
		public void Destroy()
		{
			GameObject graphicController = GameObject.Find(GraphicControllerName);
			if (graphicController != null)
			{
				Object.Destroy(graphicController);
			}
		}
	}

	/// <summary>
	/// The adventure's choice menu.
	/// </summary>
	public class SelectWrapper
	{
		// 選択肢メニューを削除: the scenario format has no choice command, so no menu is ever
		// shown and there is nothing to remove.
		public void DeleteMenu()
		{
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

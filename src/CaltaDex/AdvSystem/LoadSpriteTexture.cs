namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Loads the game's sprite sets.
	/// </summary>
	public class LoadSpriteTexture
	{
		private static LoadSpriteTexture instance;

		public static LoadSpriteTexture Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LoadSpriteTexture();
				}
				return instance;
			}
		}

		// 情報画面
		public void InfoSprite()
		{
			throw new global::System.NotImplementedException();
		}

		// アイコン
		public void IconSprite()
		{
			throw new global::System.NotImplementedException();
		}

		// 戦闘画面
		public void BattleSprite()
		{
			throw new global::System.NotImplementedException();
		}

		// マップ画面
		public void MapSprite()
		{
			throw new global::System.NotImplementedException();
		}

		// マップ画面の共通部品
		public void coomdokoyahageSprite()
		{
			throw new global::System.NotImplementedException();
		}
	}
}

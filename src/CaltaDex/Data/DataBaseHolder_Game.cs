using System.Collections.Generic;

namespace CaltaDex
{
	/// <summary>
	/// The game's data tables.
	/// </summary>
	public class DataBaseHolder_Game : SingletonMonoBehaviour<DataBaseHolder_Game>
	{
		public List<Skill> GetSkill()
		{
			throw new global::System.NotImplementedException();
		}

		public List<Item> GetItem()
		{
			throw new global::System.NotImplementedException();
		}

		public List<Enemy> GetEnemy()
		{
			throw new global::System.NotImplementedException();
		}

		public List<EnemyAction> GetEnemyAction()
		{
			throw new global::System.NotImplementedException();
		}

		public List<Room> GetRoom()
		{
			throw new global::System.NotImplementedException();
		}

		public List<Floor> GetFloor()
		{
			throw new global::System.NotImplementedException();
		}

		public List<Event> GetEvent()
		{
			throw new global::System.NotImplementedException();
		}

		public List<CharaEvent> GetCharaEvent()
		{
			throw new global::System.NotImplementedException();
		}

		public List<G_Text> GetG_Text()
		{
			throw new global::System.NotImplementedException();
		}

		// UI設定を名前で取得
		public G_Uigis GetG_Uigis(string name)
		{
			throw new global::System.NotImplementedException();
		}

		// フォント設定を名前で取得
		public G_FontSetting GetG_FontSetting(string name)
		{
			throw new global::System.NotImplementedException();
		}
	}
}

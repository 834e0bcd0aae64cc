/*
 * Gives the game's record tables, each read from the CSV named after its record class the first
 * time it is asked for and then kept. Every later call returns the same cached list, so a change a
 * caller makes to it is seen by all later readers. The two lookups by name search the cached list
 * and return null when no row matches.
 */
using System.Collections.Generic;

namespace CaltaDex
{
	/// <summary>
	/// The game's data tables: Resources/db/&lt;record class&gt;.csv, read on first use.
	/// </summary>
	public class DataBaseHolder_Game : SingletonMonoBehaviour<DataBaseHolder_Game>
	{
		/// <summary>
		/// Each field stays null until its getter first runs.
		/// </summary>
		private List<Skill> skill;
		private List<Item> item;
		private List<Enemy> enemy;
		private List<EnemyAction> enemyAction;
		private List<Room> room;
		private List<Floor> floor;
		private List<Event> events;
		private List<CharaEvent> charaEvent;
		private List<G_Text> g_Text;
		private List<G_Uigis> g_Uigis;
		private List<G_FontSetting> g_FontSetting;

		public List<Skill> GetSkill() { return skill ??= Load<Skill>(); }

		public List<Item> GetItem() { return item ??= Load<Item>(); }

		public List<Enemy> GetEnemy() { return enemy ??= Load<Enemy>(); }

		public List<EnemyAction> GetEnemyAction() { return enemyAction ??= Load<EnemyAction>(); }

		public List<Room> GetRoom() { return room ??= Load<Room>(); }

		public List<Floor> GetFloor() { return floor ??= Load<Floor>(); }

		public List<Event> GetEvent() { return events ??= Load<Event>(); }

		public List<CharaEvent> GetCharaEvent() { return charaEvent ??= Load<CharaEvent>(); }

		public List<G_Text> GetG_Text() { return g_Text ??= Load<G_Text>(); }

		// UI設定を名前で取得 (null: no row)
		public G_Uigis GetG_Uigis(string name)
		{
			// List.Find returns the first matching row, so a name repeated in the table resolves
			// to its earliest row.
			return (g_Uigis ??= Load<G_Uigis>()).Find(x => x.uigismodulename == name);
		}

		// フォント設定を名前で取得
		public G_FontSetting GetG_FontSetting(string name)
		{
			return (g_FontSetting ??= Load<G_FontSetting>()).Find(x => x.name == name);
		}

		// db/<型名>.csv を読み込み
		private static List<T> Load<T>() where T : new()
		{
			// The table name is the class's simple name, so Skill reads db/Skill.
			return DataBaseHolder.ReadTable<T>(typeof(T).Name);
		}
	}
}

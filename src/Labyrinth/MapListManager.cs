using System.Collections.Generic;
using System.Reflection;
using CaltaDex;

namespace Labyrinth
{
	/// <summary>
	/// The state of the current game: calendar, player, enemy, owned skills and items, the
	/// floor's rooms and their events, cleared character events and the D variables.
	/// </summary>
	public class MapListManager
	{
		private static MapListManager instance;

		public static MapListManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MapListManager();
				}
				return instance;
			}
		}

		// 日付
		public MapList.S_Date s_date = new MapList.S_Date();

		// プレイヤー
		public MapList.S_PlayerState s_playerState = new MapList.S_PlayerState();

		// 戦闘中のエネミー
		public MapList.S_EnemyData s_enemyData = new MapList.S_EnemyData();

		// 所持スキル
		public Dictionary<int, MapList.S_HaveSkillList> s_haveSkillList = new Dictionary<int, MapList.S_HaveSkillList>();

		// 所持アイテム
		public Dictionary<int, MapList.S_HaveItemList> s_haveItemList = new Dictionary<int, MapList.S_HaveItemList>();

		// 部屋のイベント (key: room number)
		public Dictionary<int, MapList.S_RoomEventList> s_roomEventList = new Dictionary<int, MapList.S_RoomEventList>();

		// クリアしたキャライベント (key: chara event id)
		public Dictionary<int, MapList.S_ClearCharaEvent> s_clearCharaEvent = new Dictionary<int, MapList.S_ClearCharaEvent>();

		// 階層の部屋 (null until SetRoomData runs)
		public Dictionary<int, MapList.S_FloorRoomList> s_floorRoomList = null;

		// D変数
		public List<MapList.D_VariableValue> d_variableValue = new List<MapList.D_VariableValue>();

		// キャライベントを設定
		public void CharaEventData()
		{
			throw new global::System.NotImplementedException();
		}

		// ターンを進める
		public void NextTurn()
		{
			throw new global::System.NotImplementedException();
		}

		// D変数を設定
		public void SetD_VariableValue()
		{
			throw new global::System.NotImplementedException();
		}

		// アイテムを所持リストに追加
		public void SetHaveItem(Item item)
		{
			throw new global::System.NotImplementedException();
		}

		// アイテムを設定
		public void SetItem()
		{
			throw new global::System.NotImplementedException();
		}

		// スクリプトからアイテムを追加
		public void SetItemSctipt(int itemNum)
		{
			throw new global::System.NotImplementedException();
		}

		// 階層の部屋を設定
		public void SetRoomData(int floorId)
		{
			throw new global::System.NotImplementedException();
		}

		// 部屋のイベントを設定
		public void SetRoomEvent(CaltaDex.Event eventData, int roomNum)
		{
			throw new global::System.NotImplementedException();
		}

		// セーブデータから復元 (every instance field of the saved state)
		public void SetSaveList(MapListManager mapSaveList)
		{
			foreach (FieldInfo field in typeof(MapListManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				field.SetValue(this, field.GetValue(mapSaveList));
			}
		}

		// スキルを所持リストに追加
		public void SetSkill(Skill skill)
		{
			throw new global::System.NotImplementedException();
		}

		// スクリプトからスキルを追加
		public void SetSkillSctipt(int skillNum)
		{
			throw new global::System.NotImplementedException();
		}
	}
}

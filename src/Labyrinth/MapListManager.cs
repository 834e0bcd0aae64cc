/*
 * Holds the state of one game run in a singleton that is created lazily, as MapList records filled
 * from the game database tables. Held skills and held items are keyed from 1 upward by the current
 * count. Floor rooms are numbered from 1 in table order, and room events are keyed by that room
 * number. D variables are copied as integers from GlobalManager's in-game and permanent string
 * variables, and CharaEventData reads them, so SetD_VariableValue must run first for it to see
 * current values. SetSaveList restores a saved run by copying every instance field.
 */
using System;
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
			// The instance is created on the first read of Instance. Loading a save replaces its
			// fields through SetSaveList, not the instance itself.
			get { return instance ??= new MapListManager(); }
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

		// クリア済みキャライベントを設定: クリア変数 (D変数) が 1 のキャライベントを s_clearCharaEvent に登録
		public void CharaEventData()
		{
			foreach (CharaEvent charaEvent in DataBaseHolder_Game.Instance.GetCharaEvent())
			{
				// Find returns the first match. Group 0 variables are added before group 1, so a
				// name present in both groups resolves to the in-game value.
				MapList.D_VariableValue clear = d_variableValue.Find(x => x.variablename == charaEvent.clearvariable);
				// The ContainsKey check lets this run repeatedly: Dictionary.Add would throw on an
				// event id that is already registered.
				if (clear.variablevalue == 1 && !s_clearCharaEvent.ContainsKey(charaEvent.id))
				{
					MapList.S_ClearCharaEvent cleared = new MapList.S_ClearCharaEvent();
					cleared.SetClearCharaEvent(charaEvent);
					s_clearCharaEvent.Add(charaEvent.id, cleared);
				}
			}
		}

		// ターンを進める (日付クラスの時間とターン)
		public void NextTurn()
		{
			s_date.NextDay();
		}

		// D変数を設定: ゲーム変数を数値で写す (group 0: インゲーム、1: 永続)
		public void SetD_VariableValue()
		{
			// Clearing first makes each call replace the list instead of appending duplicates.
			d_variableValue.Clear();
			AddVariables(0, GlobalManager.Instance.GetAllIngames());
			AddVariables(1, GlobalManager.Instance.GetAllPermans());
		}

		private void AddVariables(int group, Dictionary<string, string> variables)
		{
			foreach (KeyValuePair<string, string> variable in variables)
			{
				// int.Parse throws a FormatException if a variable's value is not an integer
				// string.
				d_variableValue.Add(new MapList.D_VariableValue(group, variable.Key, int.Parse(variable.Value)));
			}
		}

		// アイテムを所持リストに追加 (key: 1 から順に)
		public void SetHaveItem(Item item)
		{
			// The next key is count + 1. With items keyed 1, 2 and 3, the new item gets 4; Add
			// throws if that key is already taken.
			int num = s_haveItemList.Count + 1;
			MapList.S_HaveItemList haveItem = new MapList.S_HaveItemList();
			haveItem.SetS_Item(item, num);
			s_haveItemList.Add(num, haveItem);
		}

		// 所持アイテムの効果をプレイヤーに反映 (攻撃・防御の補正、混沌・毒の無効、攻撃時のＡＰ回復、バフの延長)
		public void SetItem()
		{
			// Attack, defence and buff extension are summed over all items, while the two
			// immunities and the AP-on-attack value take the maximum. For example, atkbuff 5 and 3
			// with antichaos 0 and 1 give atk 8 and antiChaos 1. With no items, every value is set
			// to 0.
			int atk = 0, def = 0, antiChaos = 0, antiPoison = 0, atkCountAp = 0, extension = 0;
			foreach (MapList.S_HaveItemList haveItem in s_haveItemList.Values)
			{
				Item item = DataBaseHolder_Game.Instance.GetItem().Find(x => x.id == haveItem.id);
				atk += item.atkbuff;
				def += item.defbuff;
				antiChaos = Math.Max(antiChaos, item.antichaos);
				antiPoison = Math.Max(antiPoison, item.antipoison);
				atkCountAp = Math.Max(atkCountAp, item.atkcounttoap);
				extension += item.buffextensionturn;
			}
			s_playerState.SetItemAtkBuff(atk);
			s_playerState.SetItemDefBuff(def);
			s_playerState.SetAntiChaos(antiChaos);
			s_playerState.SetAntiPoison(antiPoison);
			s_playerState.SetitematkcounttoAp(atkCountAp);
			s_playerState.SetItemBuffExtensionTurn(extension);
		}

		// スクリプトからアイテムを追加 (itemNum: アイテムID)
		public void SetItemSctipt(int itemNum)
		{
			SetHaveItem(DataBaseHolder_Game.Instance.GetItem().Find(x => x.id == itemNum));
		}

		// 階層の部屋を設定: その階層の部屋を表の順に 1 から番号付け
		public void SetRoomData(int floorId)
		{
			// The dictionary is created once and is never cleared. A floor with 5 rooms loaded
			// after one with 7 overwrites keys 1 to 5 and leaves keys 6 and 7 in place.
			if (s_floorRoomList == null)
			{
				s_floorRoomList = new Dictionary<int, MapList.S_FloorRoomList>();
			}
			int num = 0;
			// FindAll keeps the table order, so room numbers follow the order of the Room rows.
			foreach (Room room in DataBaseHolder_Game.Instance.GetRoom().FindAll(x => x.floorid == floorId))
			{
				num++;
				MapList.S_FloorRoomList floorRoom = new MapList.S_FloorRoomList();
				floorRoom.SetS_FloorRoom(room, num);
				s_floorRoomList[num] = floorRoom;
			}
		}

		// 部屋のイベントを設定 (key: 部屋番号)
		public void SetRoomEvent(CaltaDex.Event eventData, int roomNum)
		{
			MapList.S_RoomEventList roomEvent = new MapList.S_RoomEventList();
			roomEvent.SetS_EventData(eventData);
			// The indexer replaces any event the room already had.
			s_roomEventList[roomNum] = roomEvent;
		}

		// セーブデータから復元 (every instance field of the saved state)
		public void SetSaveList(MapListManager mapSaveList)
		{
			// Only instance fields are copied; the static instance field is skipped. Each field is
			// assigned by reference, so afterwards the dictionaries and lists are the same objects
			// as those in mapSaveList.
			foreach (FieldInfo field in typeof(MapListManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				field.SetValue(this, field.GetValue(mapSaveList));
			}
		}

		// スキルを所持リストに追加 (key: 1 から順に)
		public void SetSkill(Skill skill)
		{
			// Keys work as for items: count + 1, so they run 1 to n as long as entries are only
			// ever added.
			int num = s_haveSkillList.Count + 1;
			MapList.S_HaveSkillList haveSkill = new MapList.S_HaveSkillList();
			haveSkill.SetS_Skill(skill, num);
			s_haveSkillList.Add(num, haveSkill);
		}

		// スクリプトからスキルを追加 (skillNum: スキルID)
		public void SetSkillSctipt(int skillNum)
		{
			SetSkill(DataBaseHolder_Game.Instance.GetSkill().Find(x => x.id == skillNum));
		}
	}
}

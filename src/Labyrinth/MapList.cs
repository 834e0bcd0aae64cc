/*
 * Holds the data records and mutable game state for a floor-and-room map game: rooms, room events,
 * owned items and skills, cleared character events, the calendar, the current enemy and the
 * player, all nested in MapList. Room, event, item and skill records are copied field by field
 * from database rows by their Set methods. SetS_EventData picks a room's icon by walking the
 * character events for that room's character and testing flag values in two global tables. S_Date,
 * S_EnemyData and S_PlayerState hold numeric state behind clamped update methods, and their turn
 * counters clear a buff or debuff when they count down to zero. Several classes reach shared state
 * through MapListManager.Instance: setting the floor rebuilds its room and event lists, and enemy
 * HP and attack read the difficulty held in its s_date.
 */
using System.Collections.Generic;
using CaltaDex;

namespace Labyrinth
{
    /// <summary>
    /// Has no fields or methods of its own, only nested classes, so other code names them as
    /// MapList.S_PlayerState, MapList.S_Date and so on.
    /// </summary>
    public class MapList
    {
        public class D_VariableValue
        {
            /// <summary>
            /// Stores a named integer with a group number. SetS_EventData looks these entries up in
            /// MapListManager's d_variableValue list by variablename with List.Find, which returns
            /// the first entry whose name matches. Two entries with the same name in different
            /// groups therefore shadow each other for that lookup.
            /// </summary>
            public D_VariableValue(int _variablegroup, string _variablename, int _variablevalue)
            {
                this.variablegroup = _variablegroup;
                this.variablename = _variablename;
                this.variablevalue = _variablevalue;
            }
            public int variablegroup
            {
                get;
                set;
            }
            public string variablename
            {
                get;
                set;
            }
            public int variablevalue
            {
                get;
                set;
            }
        }
        //部屋情報リストクラス
        public class D_FloorRoomList
        {
            /// <summary>
            /// The constructor sets nothing, so name and roomdisName stay null and the ints stay 0
            /// until SetD_FloorRoom is called. S_FloorRoomList, by contrast, starts with empty
            /// strings.
            /// </summary>
            public D_FloorRoomList()
            {
            }
            public int roomId
            {
                get;
                set;
            }
            public int roomNum
            {
                get;
                set;
            }
            public int floorId
            {
                get;
                set;
            }
            public string name
            {
                get;
                set;
            }
            public string roomdisName
            {
                get;
                set;
            }
            /// <summary>
            /// The three link ids are copied unchanged from nextroom1 to nextroom3 of the Room
            /// record, and this class does no checking on them.
            /// </summary>
            public int nextRoomId1
            {
                get;
                set;
            }
            public int nextRoomId2
            {
                get;
                set;
            }
            public int nextRoomId3
            {
                get;
                set;
            }
            /// <summary>
            /// Copies every field from the Room record except roomNum, which comes from the
            /// caller's num. The same Room can therefore be stored at different positions with a
            /// different roomNum each time. The mapping matches SetS_FloorRoom line for line, so a
            /// field added to Room has to be copied in both places.
            /// </summary>
            public void SetD_FloorRoom(Room roomData, int num)
            {
                this.roomId = roomData.id;
                this.roomNum = num;
                this.floorId = roomData.floorid;
                this.name = roomData.name;
                this.roomdisName = roomData.dispname;
                this.nextRoomId1 = roomData.nextroom1;
                this.nextRoomId2 = roomData.nextroom2;
                this.nextRoomId3 = roomData.nextroom3;
            }
        }

        //部屋情報リストクラス
        public class S_FloorRoomList
        {
            //初期化処理
            public S_FloorRoomList()
            {
                // The explicit defaults mean name and roomdisName read as empty strings rather
                // than null when an instance is used before SetS_FloorRoom fills it.
                this.roomId = 0;
                this.roomNum = 0;
                this.floorId = 0;
                this.name = string.Empty;
                this.roomdisName = string.Empty;
                this.nextRoomId1 = 0;
                this.nextRoomId2 = 0;
                this.nextRoomId3 = 0;
            }
            public int roomId
            {
                get;
                set;
            }
            public int roomNum
            {
                get;
                set;
            }
            public int floorId
            {
                get;
                set;
            }
            public string name
            {
                get;
                set;
            }
            public string roomdisName
            {
                get;
                set;
            }
            public int nextRoomId1
            {
                get;
                set;
            }
            public int nextRoomId2
            {
                get;
                set;
            }
            public int nextRoomId3
            {
                get;
                set;
            }
            /// <summary>
            /// The mapping is the same as SetD_FloorRoom: the id, floor, names and three link ids
            /// come from the Room, and the position comes from num.
            /// </summary>
            public void SetS_FloorRoom(Room roomData, int num)
            {
                this.roomId = roomData.id;
                this.roomNum = num;
                this.floorId = roomData.floorid;
                this.name = roomData.name;
                this.roomdisName = roomData.dispname;
                this.nextRoomId1 = roomData.nextroom1;
                this.nextRoomId2 = roomData.nextroom2;
                this.nextRoomId3 = roomData.nextroom3;
            }
        }
        public class S_RoomEventList
        {
            /// <summary>
            /// The constructor sets nothing, so icon and infoimage are null until SetS_EventData
            /// runs. SetS_EventData itself can also leave icon null in the cases noted inside it.
            /// </summary>
            public S_RoomEventList()
            {

            }
            public int eventId
            {
                get;
                set;
            }
            public string icon
            {
                get;
                set;
            }
            public string infoimage
            {
                get;
                set;
            }
            public int textid
            {
                get;
                set;
            }
            public int charaid
            {
                get;
                set;
            }
            public int type
            {
                get;
                set;
            }
            //部屋情報をセットする
            public void SetS_EventData(Event Data)
            {
                //データベースに入ってるイベントIDを部屋のセットする
                this.eventId = Data.id;
                // The info image, the text id, the type and the character id are copied straight
                // from the Event. Only icon needs the selection logic below.
                this.infoimage = Data.infoimage;
                this.textid = Data.infotexid;
                this.type = Data.type;
                this.charaid = Data.charaid;

                // A charaid of 0 means the event has no character attached, so the Event's own
                // icon is used. Any other value sends the icon choice through that character's
                // event list.
                if (this.charaid == 0)
                {
                    this.icon = Data.icon;
                }
                else
                {
                    // Counts how many character events the loop has visited, so that the last one
                    // can be recognised for the blank-icon fallback.
                    int eventcounter = 0;
                    // FindAll keeps the database list order. Because every icon assignment below
                    // is followed by a break, the first entry in that order whose conditions pass
                    // supplies the icon.
                    List<CharaEvent> tmpcharaData = DataBaseHolder_Game.Instance.GetCharaEvent().FindAll(x => x.charaId == Data.charaid);
                    // The dispvariable1 flag is only read from the in-game table. dispvariable2 is
                    // tried in the in-game table first and only falls back to the permanent table
                    // when the in-game table lacks the key. A flag counts as set only when its
                    // stored string equals "1".
                    var getEventGlobalsList = GlobalManager.Instance.GetAllIngames();
                    var getPermanGlobalsList = GlobalManager.Instance.GetAllPermans();

                    // If the character has no character events, the loop body never runs and icon
                    // keeps whatever value it had before. For a new instance that value is null.
                    foreach (var f_charaData in tmpcharaData)
                    {
                        eventcounter++;
                        D_VariableValue f_variableValue = MapListManager.Instance.d_variableValue.Find(x => x.variablename == f_charaData.clearvariable);
                        // Character events whose id is already a key in s_clearCharaEvent are
                        // skipped entirely. That includes the last-entry check below, so a cleared
                        // entry never triggers the fallback.
                        if (!MapListManager.Instance.s_clearCharaEvent.ContainsKey(f_charaData.id))
                        {
                            {
                                //干渉変数１番が0（使わない場合）||等しい場合で変数２番が0（使わない場合）||等しい場合
                                if (f_charaData.dispvariable1 == "0")
                                {
                                    // The string "0" in dispvariable1 means the entry has no
                                    // display condition, so its icon is taken at once and the
                                    // break ends the whole foreach loop.
                                    this.icon = f_charaData.icon;
                                    break;
                                }
                                else if (getEventGlobalsList[f_charaData.dispvariable1] == "1" && f_charaData.dispvariable2 == "0")
                                {
                                    // This branch covers one required flag: dispvariable1 must be
                                    // "1" in the in-game table and dispvariable2 must be "0",
                                    // meaning no second flag is needed.
                                    this.icon = f_charaData.icon;
                                    break;
                                }
                                else if (f_charaData.dispvariable2 != "0" && (getEventGlobalsList[f_charaData.dispvariable1] == "1"))
                                {
                                    // Both flags are required here. The first has already passed,
                                    // and the second is taken from whichever table holds the key,
                                    // checked in-game first. If neither table has it, the entry
                                    // fails and the loop moves on.
                                    if (getEventGlobalsList.ContainsKey(f_charaData.dispvariable2))
                                    {
                                        if (getEventGlobalsList[f_charaData.dispvariable2] == "1")
                                        {
                                            this.icon = f_charaData.icon;
                                            break;
                                        }
                                    }
                                    else if (getPermanGlobalsList.ContainsKey(f_charaData.dispvariable2))
                                    {
                                        if (getPermanGlobalsList[f_charaData.dispvariable2] == "1")
                                        {
                                            this.icon = f_charaData.icon;
                                            break;
                                        }
                                    }
                                }
                                // The blank icon is used only when the last listed entry is
                                // reached uncleared and all its conditions fail. For example, with
                                // entries A (cleared), B (flag "f" = "0") and C (dispvariable1
                                // "0"): A is skipped, B fails with counter 2 of 3, and C sets its
                                // icon. If C were instead the one that failed, the counter would
                                // reach 3 and the blank would be set.
                                if (eventcounter == tmpcharaData.Count)
                                {
                                    this.icon = "map_icon_blank";
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        //現在の所持アイテムリストクラス
        public class S_HaveItemList
        {
            public S_HaveItemList()
            {

            }
            public int id
            {
                get;
                set;
            }
            public string name
            {
                get;
                set;
            }
            public string icon
            {
                get;
                set;
            }
            public int consumable
            {
                get;
                set;
            }
            public int textid
            {
                get;
                set;
            }
            public int num
            {
                get;
                set;
            }
            //アイテム君のセット
            public void SetS_Item(Item data, int _num)
            {
                // Copies the item's identity, display fields and consumable value from the Item
                // record. num is the held count and is taken from the caller, not from the record.
                this.id = data.id;
                this.name = data.name;
                this.icon = data.icon;
                this.consumable = data.consumable;
                this.textid = data.textid;
                this.num = _num;
            }
        }
        //現在の所持スキルリストクラス
        public class S_HaveSkillList
        {
            public S_HaveSkillList()
            {
            }
            public int id
            {
                get;
                set;
            }
            public int typeid
            {
                get;
                set;
            }
            public string name
            {
                get;
                set;
            }
            public int level
            {
                get;
                set;
            }
            public int ap
            {
                get;
                set;
            }
            public string icon
            {
                get;
                set;
            }
            public int textid
            {
                get;
                set;
            }
            public int num
            {
                get;
                set;
            }
            //アイテムスキルのセット
            public void SetS_Skill(Skill data, int _num)
            {
                // Copies the skill's id, type, name, AP cost, level, icon and text id from the
                // Skill record. As with items, num comes from the caller.
                this.id = data.id;
                this.typeid = data.typeid;
                this.name = data.name;
                this.ap = data.ap;
                this.level = data.level;
                this.icon = data.icon;
                this.textid = data.textid;
                this.num = _num;
            }
        }

        //クリアキャライベントリストクラス
        public class S_ClearCharaEvent
        {
            public S_ClearCharaEvent()
            {
            }
            public int id
            {
                get;
                set;
            }
            public int charaid
            {
                get;
                set;
            }
            public string displayName
            {
                get;
                set;
            }
            public void SetClearCharaEvent(CharaEvent charaEvent)
            {
                // Keeps the CharaEvent's own id together with its character id and display name.
                // SetS_EventData tests ids of this kind as keys of MapListManager's
                // s_clearCharaEvent to skip events that have been cleared.
                this.id = charaEvent.id;
                this.charaid = charaEvent.charaId;
                this.displayName = charaEvent.displayName;
            }
        }
        //日付クラス
        public class S_Date
        {
            /// <summary>
            /// The constructor leaves date and turn at 0, while Init starts both at 1. GetDate and
            /// GetTurn therefore read 0 until Init has run.
            /// </summary>
            public S_Date()
            {
                this.dateValue = 0;
                this.timeValue = 0;
                this.turnValue = 0;
            }
            private int dateValue
            {
                get;
                set;
            }
            private int timeValue
            {
                get;
                set;
            }
            private int turnValue
            {
                get;
                set;
            }
            private int countTurn
            {
                get;
                set;
            }
            private int nowInvasionId
            {
                get;
                set;
            }
            /// <summary>
            /// Only Init and pulsApprovalRate change this value, and no getter in this class
            /// returns it.
            /// </summary>
            private int approvalRate
            {
                get;
                set;
            }
            private int gamediffclty
            {
                get;
                set;
            }


            /// <summary>
            /// SetNowFloorId sets this to true after rebuilding the room lists. Within this class
            /// only SetMapUpdate, or the public setter, puts it back to false.
            /// </summary>
            public bool mapUpdate
            {
                get;
                set;
            }
            public int battleEnemyId
            {
                get;
                set;
            }
            public bool debuffflg
            {
                get;
                set;
            } = false;
            public int nowFloorId
            {
                get;
                set;
            }
            /// <summary>
            /// Starts at 0 and is set back to 0 by Init. GetQuestClearId and SetQuestClearId read
            /// and write the same property that is already public.
            /// </summary>
            public int questclearid
            {
                get;
                set;
            } = 0;

            public int GetQuestClearId
            {
                get
                {
                    return (this.questclearid);
                }
            }
            public void SetQuestClearId(int _questclearid)
            {
                this.questclearid = _questclearid;
            }

            /// <summary>
            /// Resets the calendar, the turn count, the approval rate and the quest-clear id.
            /// nowInvasionId, gamediffclty, nowFloorId, battleEnemyId and both flags keep their
            /// values, so a difficulty chosen before Init survives it.
            /// </summary>
            public void Init()
            {
                this.dateValue = 1;
                this.timeValue = 0;
                this.turnValue = 1;
                this.countTurn = 0;
                this.approvalRate = 0;
                this.questclearid = 0;
            }
            public int GetDate
            {
                get
                {
                    return (this.dateValue);
                }
            }
            public int GetTime
            {
                get
                {
                    return (this.timeValue);
                }
            }
            public int GetTurn
            {
                get
                {

                    return (this.turnValue);
                }
            }
            public int GetCountTurn
            {
                get
                {
                    return (this.countTurn);
                }
            }
            public int GetnowInvasionId
            {
                get
                {
                    return (this.nowInvasionId);
                }
            }
            public int GetNowFloorId
            {
                get
                {
                    return (this.nowFloorId);
                }
            }
            public int GetBattleEnemyId
            {
                get
                {
                    return (this.battleEnemyId);
                }
            }
            public int GetGameDiffculty
            {
                get
                {
                    return (this.gamediffclty);
                }
            }
            public bool GetMapUpdate
            {
                get
                {
                    return (this.mapUpdate);
                }
            }
            public bool GetDeBuffFlg
            {
                get
                {
                    return (this.debuffflg);
                }
            }
            /// <summary>
            /// Returns the day number as plain digits, for example "1" right after Init.
            /// </summary>
            public string GetDateText
            {
                get
                {
                    return (this.dateValue.ToString());
                }
            }
            public void SetDeBuffFlg(bool _debuffflg)
            {
                this.debuffflg = _debuffflg;
            }
            public void SetCountTurn(int _countTurn)
            {
                this.countTurn = _countTurn;
            }
            public void SetNowInvasion(int _nowInvasionId)
            {
                this.nowInvasionId = _nowInvasionId;
            }
            /// <summary>
            /// The floor id must be stored before any rebuilding, because the order of the steps
            /// below matters. First the lists are refreshed, then the player's room index is reset,
            /// and finally mapUpdate is raised so that a reader of GetMapUpdate sees the change.
            /// </summary>
            public void SetNowFloorId(int _nowFloorId)
            {
                this.nowFloorId = _nowFloorId;
                //初回読み込みの時にすでにroomListが読み込まれていないときのみ使用
                if (MapListManager.Instance.s_floorRoomList == null)
                {
                    // This early load runs only when s_floorRoomList is null, before the Count
                    // checks below read that list.
                    MapListManager.Instance.SetRoomData(_nowFloorId);
                }
                //フロアが移動した時に一度すでに配置している部屋情報をリセット
                if (MapListManager.Instance.s_floorRoomList.Count != 0)
                {
                    // Clears the room list left over from the previous floor so that the rebuild
                    // below does not add to it.
                    MapListManager.Instance.s_floorRoomList.Clear();
                }
                if (MapListManager.Instance.s_roomEventList.Count != 0)
                {
                    // The event list is cleared for the same reason as the room list, so that
                    // events from the previous floor do not mix with the new one.
                    MapListManager.Instance.s_roomEventList.Clear();
                }
                // This call always runs, even when the first-load call above has already run, so
                // each floor change ends with a rebuild from _nowFloorId.
                MapListManager.Instance.SetRoomData(_nowFloorId);
                // Puts the player back at room index 0 of the new floor.
                MapListManager.Instance.s_playerState.SetNowRoomId(0);
                this.mapUpdate = true;
            }
            public void SetBattleEnemyId(int _battleEnemyId)
            {
                this.battleEnemyId = _battleEnemyId;
            }
            /// <summary>
            /// S_EnemyData's SetMaxHp and SetAtk compare this value with 2 when they run. A change
            /// made afterwards does not rescale an enemy that is already loaded.
            /// </summary>
            public void SetGameDiffculty(int _gamediffclty)
            {
                gamediffclty = _gamediffclty;
            }
            public void SetMapUpdate(bool _mapUpdate)
            {
                this.mapUpdate = _mapUpdate;
            }

            /// <summary>
            /// 国民への呼应率が上昇
            /// </summary>
            /// 5パーセントずつ上昇計算する
            /// 100%が上昇限界値
            public void pulsApprovalRate()
            {
                // Raises the rate by 5 and caps it at 100. For example, 95 becomes 100, 97 becomes
                // 102 and is then cut to 100, and at 100 nothing happens.
                if (this.approvalRate < 100)
                {
                    this.approvalRate += 5;
                    if (this.approvalRate > 100)
                    {
                        this.approvalRate = 100;
                    }
                }
            }
            /// <summary>
            /// Advances timeValue and turnValue by one each and leaves dateValue alone. After Init,
            /// one call gives date 1, time 1, turn 2.
            /// </summary>
            public void NextDay()
            {
                this.timeValue++;
                this.turnValue++;
            }
        }
        //マップ背景クラス
        public class S_StageList
        {
            //初期化処理
            public S_StageList()
            {
                // Starts with stage 0 and an empty overLabel. stageValue is left at its default of
                // 0.
                this.stageId = 0;
                this.overLabel = string.Empty;
            }
            /// <summary>
            /// Writing stageId directly through this public setter skips SetStageId and so does not
            /// pass the id on to SetStageOverLabel.
            /// </summary>
            public int stageId
            {
                get;
                set;
            }
            private string overLabel
            {
                get;
                set;
            }
            public int stageValue
            {
                get;
                set;
            }
            public int GetStageId
            {
                get
                {
                    return (this.stageId);
                }
            }

            /// <summary>
            /// Stores the id and then passes the same value on to SetStageOverLabel.
            /// </summary>
            public void SetStageId(int _stageId)
            {
                stageId = _stageId;

                this.SetStageOverLabel(_stageId);
            }
            //フロア名をセットする
            private void SetStageOverLabel(int stageId)
            {
            }
        }

        //敵クラス
        public class S_EnemyData
        {
            /// <summary>
            /// The constructor sets nothing, so every stat is 0 and both labels are null until
            /// SetBattleEnemyId and the individual setters fill them.
            /// </summary>
            public S_EnemyData()
            {

            }
            public int atk
            {
                get;
                set;
            }
            public int def
            {
                get;
                set;
            }
            public int cri
            {
                get;
                set;
            }
            public int avo
            {
                get;
                set;
            }
            /// <summary>
            /// The charge value is set back to 0 both by SetBattleEnemyId and by SetInitState.
            /// </summary>
            public int chage
            {
                get;
                set;
            }
            public int maxHp
            {
                get;
                set;
            }
            public int nowHp
            {
                get;
                set;
            }
            public int battleEnemyId
            {
                get;
                set;
            }
            public int enemyActionId
            {
                get;
                set;
            }
            public int nextActionId
            {
                get;
                set;
            }
            public int poisonturn
            {
                get;
                set;
            }
            public string winLabel
            {
                get;
                set;
            }
            public string loseLabel
            {
                get;
                set;
            }
            public int resistdebuff //レジストデバフ
            {
                get;
                set;
            }
            public int resistdebuffturn //レジストデバフターン
            {
                get;
                set;
            }
            public int defend //防御値
            {
                get;
                set;
            }
            public int isdefense //防御中
            {
                get;
                set;
            }
            public int battleTurn //戦闘経過ターン
            {
                get;
                set;
            }
            public int atkbuffturn //オーラ発動ターン
            {
                get;
                set;
            }
            public int defbuffturn //防御発動ターン
            {
                get;
                set;
            }
            public int atkdebuffturn //攻撃デバフターン
            {
                get;
                set;
            }
            public int defdebuffturn //防御デバフターン
            {
                get;
                set;
            }
            public int autoatk //毎ターン攻撃力増減数値
            {
                get;
                set;
            }
            public int autodef //毎ターン防御力増減数値
            {
                get;
                set;
            }
            public int buffdebuffatk
            {
                get;
                set;
            }
            public int buffdebuffdef
            {
                get;
                set;
            }
            public int buffatk
            {
                get;
                set;
            }
            public float atkmagnification
            {
                get;
                set;
            }
            public int buffdef
            {
                get;
                set;
            }
            public float defmagnification
            {
                get;
                set;
            }
            public int debuffatk //攻撃力デバフ
            {
                get;
                set;
            }
            public int debuffdef //防御力デバフ
            {
                get;
                set;
            }
            public int numberatk //連続攻撃数
            {
                get;
                set;
            }
            public int ignoredef
            {
                get;
                set;
            }
            public int defendvalue //割合ダメージ加算
            {
                get;
                set;
            }
            public int ispoison //毒付与
            {
                get;
                set;
            }
            //getter
            public int GetMaxHp
            {
                // These getters, through GetLoseLabel, return the stored fields with no
                // computation and no clamping. The caller gets exactly what the last setter or
                // update method wrote.
                get
                {
                    return (this.maxHp);
                }
            }
            public int GetNowHp
            {
                get
                {
                    return (this.nowHp);
                }
            }
            public int GetAtk
            {
                get
                {
                    return (this.atk);
                }
            }
            public int GetDef
            {
                get
                {
                    return (this.def);
                }
            }
            public int GetAvo
            {
                get
                {
                    return (this.avo);
                }
            }
            public int GetBuffAtkTurn
            {
                get
                {
                    return (this.atkbuffturn);
                }
            }
            public int GetBuffDefTurn
            {
                get
                {
                    return (this.defbuffturn);
                }
            }
            public int GetDeBuffAtkTurn
            {
                get
                {
                    return (this.atkdebuffturn);
                }
            }
            public int GetDeBuffDefTurn
            {
                get
                {
                    return (this.defdebuffturn);
                }
            }
            public int GetChage
            {
                get
                {
                    return (this.chage);
                }
            }
            public int GetBattleEnemyId
            {
                get
                {
                    return (this.battleEnemyId);
                }
            }
            public int GetEnemyActionId
            {
                get
                {
                    return (this.enemyActionId);
                }
            }
            public int GetNextActionId
            {
                get
                {
                    return (this.nextActionId);
                }
            }
            public int GetBattleTurn //現在の戦闘経過ターン
            {
                get
                {
                    return (this.battleTurn);
                }
            }
            public int GetBuffAtk
            {
                get
                {
                    return (this.buffatk);
                }
            }
            public int GetBuffDef
            {
                get
                {
                    return (this.buffdef);
                }
            }
            public int GetDeBuffAtk
            {
                get
                {
                    return (this.debuffatk);
                }
            }
            public int GetDeBuffDef
            {
                get
                {
                    return (this.debuffdef);
                }
            }
            public int GetAutoAtk
            {
                get
                {
                    return (this.autoatk);
                }
            }
            public int GetAutoDef
            {
                get
                {
                    return (this.autodef);
                }
            }
            public int GetBuffDeBuffAtk
            {
                get
                {
                    return (this.buffdebuffatk);
                }
            }
            public int GetBuffDeBuffDef
            {
                get
                {
                    return (this.buffdebuffdef);
                }
            }
            public int GetNumberAtk
            {
                get
                {
                    return (this.numberatk);
                }
            }
            public int GetDefend
            {
                get
                {
                    return (this.defend);
                }
            }
            public int GetIsDefense
            {
                get
                {
                    return (this.isdefense);
                }
            }
            public int GetIgnoreDef
            {
                get
                {
                    return (this.ignoredef);
                }
            }
            public int GetDefendValue
            {
                get
                {
                    return (this.defendvalue);
                }
            }
            public int GetResistDeBuff
            {
                get
                {
                    return (this.resistdebuff);
                }
            }
            public int GetResistDeBuffTurn
            {
                get
                {
                    return (this.resistdebuffturn);
                }
            }
            public int GetIsPoison
            {
                get
                {
                    return (this.ispoison);
                }
            }
            public float GetBuffAtkMagnification
            {
                get
                {
                    return (this.atkmagnification);
                }
            }
            public float GetBuffDefMagnification
            {
                get
                {
                    return (this.defmagnification);
                }
            }
            public int GetPoisonTurn
            {
                get
                {
                    return (this.poisonturn);
                }
            }
            public string GetWinLabel
            {
                get
                {
                    return (this.winLabel);
                }
            }
            public string GetLoseLabel
            {
                get
                {
                    return (this.loseLabel);
                }
            }
            //setter
            public void SetMaxHp(int _maxHp)
            {
                // The base HP is stored first, so that the difficulty branch can scale the stored
                // value. Both branches also refill nowHp, so loading an enemy always starts it at
                // full health.
                this.maxHp = _maxHp;
                //ゲーム難易度設定事に敵のHPを変化させる
                if(MapListManager.Instance.s_date.GetGameDiffculty == 2)
                {
                    // On difficulty 2 the HP is multiplied by 2.5 in float and cast back to int,
                    // which truncates. For example, hp 15 becomes 37.5 and is stored as 37, and
                    // nowHp is set to 37 too.
                    float ehp = this.maxHp;
                    ehp *= 2.5f;
                    this.maxHp = (int)ehp;
                    this.nowHp = this.maxHp;
                }
                else
                {
                    // On any other difficulty the HP is unscaled, so nowHp equals the _maxHp
                    // argument, which is also what maxHp holds.
                    this.nowHp = _maxHp;
                }
            }
            public void SetNowHp(int _nowHp)
            {
                // Clamps HP to the range 0 to maxHp, testing the upper bound first. For example,
                // with maxHp 37, a value of 50 becomes 37 and -4 becomes 0.
                this.nowHp = _nowHp;
                if(this.nowHp > this.maxHp)
                {
                    this.nowHp = this.maxHp;
                }
                if(this.nowHp < 0)
                {
                    this.nowHp = 0;
                }
            }
            public void SetAtk(int _atk)
            {
                //ゲーム難易度設定事に敵の攻撃力を変化させる
                if (MapListManager.Instance.s_date.GetGameDiffculty == 2)
                {
                    // Uses the same 2.5 scaling as SetMaxHp on difficulty 2. For example, atk 7
                    // becomes 17.5 and is stored as 17. Defence and avoidance are not scaled.
                    float eatk = _atk;
                    eatk *= 2.5f;
                    this.atk = (int)eatk;
                }
                else
                {
                    this.atk = _atk;
                }
            }
            public void SetDef(int _def)
            {
                this.def = _def;
            }
            public void SetAvo(int _avo)
            {
                this.avo = _avo;
            }
            public void SetBuffAtkTurn(int _atkbuffturn)
            {
                this.atkbuffturn = _atkbuffturn;
            }
            public void SetBuffDefTurn(int _defbuffturn)
            {
                this.defbuffturn = _defbuffturn;
            }

            public void SetDeBuffAtkTurn(int _atkdebuffturn)
            {
                this.atkdebuffturn = _atkdebuffturn;
            }
            public void SetDeBuffDefTurn(int _defdebuffturn)
            {
                this.defdebuffturn = _defdebuffturn;
            }
            //バフターン経過
            public void SetBuffAtkTurnTime()
            {
                // Counts the attack buff down by one and clears buffatk only on the call that
                // lands exactly on 0. A call made while the count is already 0 takes it to -1
                // without clearing anything.
                atkbuffturn = atkbuffturn - 1;
                if (this.atkbuffturn == 0)
                {
                    this.buffatk = 0;
                }
            }
            public void SetBuffDefTurnTime()
            {
                this.defbuffturn = this.defbuffturn - 1;
                if (this.defbuffturn == 0)
                {
                    this.buffdef = 0;
                }
            }
            public void SetDefend(int _defend)
            {
                this.defend = _defend;
            }

            public void SetPoisonTurn(int _poisonturn)
            {
                this.poisonturn = _poisonturn;
            }
            public void SetIgnoreDef(int _ignoredef)
            {
                this.ignoredef = _ignoredef;
            }
            public void SetIsDefense(int _isdefense)
            {
                this.isdefense = _isdefense;
            }
            public void SetIsPoison(int _ispoison)
            {
                this.ispoison = _ispoison;
            }

            public void SetBuffAtkMagnification(float _atkmagnification)
            {
                this.atkmagnification = _atkmagnification;
            }
            public void SetBuffDefMagnification(float _defmagnification)
            {
                this.defmagnification = _defmagnification;
            }
            public void SetDefendValue(int _defendvalue)
            {
                this.defendvalue = _defendvalue;
            }
            /// <summary>
            /// 割合ダメージのプラス加算処理
            /// </summary>
            /// <param name="_defendvalue"></param>
            public void SetDefendValuePuls(int _defendvalue)
            {
                // Adds to the stored percentage-damage value instead of replacing it. For example,
                // 10 plus 5 gives 15. SetDefendValue and SetInitState are the ways to overwrite or
                // clear it.
                this.defendvalue = this.defendvalue + _defendvalue;
            }
            //デバフターン経過
            public void SetDeBuffAtkTurnTime()
            {
                this.atkdebuffturn = this.atkdebuffturn - 1;
                if (this.atkdebuffturn == 0)
                {
                    this.debuffatk = 0;
                }
            }
            public void SetDeBuffDefTurnTime()
            {
                this.defdebuffturn = this.defdebuffturn - 1;
                if (this.defdebuffturn == 0)
                {
                    this.debuffdef = 0;
                }
            }
            public void SetBuffAtk(int _buffatk)
            {
                this.buffatk = _buffatk;
            }
            public void SetBuffDef(int _buffdef)
            {
                this.buffdef = _buffdef;
            }
            public void SetDeBuffatk(int _debuffatk)
            {
                this.debuffatk = _debuffatk;
            }
            public void SetDeBuffdef(int _debuffdef)
            {
                this.debuffdef = _debuffdef;
            }
            public void SetChage(int _chage)
            {
                this.chage = _chage;
            }
            public void SetEnemyActionId(int _enemyActionId)
            {
                this.enemyActionId = _enemyActionId;
            }
            public void SetNextActionId(int _nextActionId)
            {
                this.nextActionId = _nextActionId;
            }
            /// <summary>
            /// 毎ターン攻撃力数値設定
            /// </summary>
            /// <param name="_autoatk"></param>
            public void SetAutoAtk(int _autoatk)
            {
                // Adds to the per-turn amount rather than replacing it, so two calls of 2 leave
                // autoatk at 4. Only SetInitState sets it back to 0.
                this.autoatk = this.autoatk + _autoatk;
            }
            /// <summary>
            /// 毎ターン防御力数値設定
            /// </summary>
            /// <param name="_autodef"></param>
            public void SetAutoDef(int _autodef)
            {
                this.autodef = this.autodef + _autodef;
            }
            //毎ターンの攻撃力設定
            public void SetAutoBuffAtk()
            {
                // Applies one turn's worth of the per-turn amount to the attack buff. For example,
                // buffatk 3 with autoatk 2 becomes 5. The caller decides how many turns this runs.
                this.buffatk = this.buffatk + this.autoatk;
            }
            //毎ターンの防御力設定
            public void SetAutoBuffDef()
            {
                this.buffdef = this.buffdef + this.autodef;
            }
            public void SetAutoDeBuffAtk()
            {
                // Lowers the attack debuff by the same per-turn amount that SetAutoBuffAtk adds to
                // the buff.
                this.debuffatk = this.debuffatk - this.autoatk;
            }
            public void SetAutoDeBuffDef()
            {
                this.debuffdef = this.debuffdef - this.autodef;
            }

            public void SetBuffDeBuffAtk()
            {
                // Combines buff and debuff into one net value, which is stale until this is called
                // again. For example, buffatk 4 and debuffatk -3 give 1.
                this.buffdebuffatk = this.buffatk + this.debuffatk;
            }
            public void SetBuffDeBuffDef()
            {
                this.buffdebuffdef = this.buffdef + this.debuffdef;
            }
            /// <summary>
            /// ターン毎の行動ID更新処理
            /// </summary>
            public void SetPulsEnemyActionId()
            {
                // Cycles the action id through 1 to 10 and sets the next one to follow it. For
                // example, 3 gives 4 then 5, 9 gives 10 then 11, which is turned into 1, and 10
                // wraps to 1 then 2. Ids above 10 fall into neither branch and stay as they are.
                if (this.enemyActionId < 10)
                {
                    this.enemyActionId = this.enemyActionId + 1;
                    this.nextActionId = this.enemyActionId + 1;
                }
                else if (this.enemyActionId == 10)
                {
                    this.enemyActionId = 1;
                    this.nextActionId = 2;
                }
                // Handles the wrap of the next action for the case 9 to 10, where the first branch
                // produced 11.
                if (this.nextActionId == 11)
                {
                    this.nextActionId = 1;
                }
            }
            /// <summary>
            /// 戦闘続行ターン設定処理
            /// </summary>
            /// <param name="_battleTurn"></param>
            public void SetBattleTurn(int _battleTurn)
            {
                this.battleTurn = _battleTurn;
            }
            /// <summary>
            /// 戦闘継続ターン加算処理
            /// </summary>
            public void SetPulsBattleTurn()
            {
                // Adds one to the battle turn. SetBattleEnemyId starts each fight at turn 1.
                this.battleTurn = this.battleTurn + 1;
            }

            public void SetResistDeBuff(int _resistdebuff)
            {
                this.resistdebuff = _resistdebuff;
            }
            public void SetResistDeBuffTurn(int _resistdebuffturn)
            {
                this.resistdebuffturn = _resistdebuffturn;
            }
            public void SetPoisonTurnPuls()
            {
                // Counts poison turns upward by one per call. SetPoisonTurn and SetInitState
                // overwrite the count.
                this.poisonturn = this.poisonturn + 1;
            }
            public void SetResistDeBuffTurnTime()
            {
                // Counts the debuff resistance down and clears resistdebuff when the count reaches
                // exactly 0. A call made at 0 goes to -1, as with the buff counters.
                this.resistdebuffturn = this.resistdebuffturn - 1;
                if (this.resistdebuffturn == 0)
                {
                    this.resistdebuff = 0;
                }
            }

            //敵情報をセットする
            public void SetBattleEnemyId(int _battleEnemyId)
            {
                // Loads the enemy's stats from the first database row whose id matches
                // _battleEnemyId. Buff, debuff and poison fields are left as they were, and
                // SetInitState is what clears them.
                this.battleEnemyId = _battleEnemyId;
                var enemyData = DataBaseHolder_Game.Instance.GetEnemy().Find(x => x.id == _battleEnemyId);
                this.SetChage(0);
                this.SetAvo(enemyData.avo);
                // HP goes through SetMaxHp and attack through SetAtk so that the difficulty
                // scaling in those setters is applied. Defence and avoidance are copied directly.
                this.SetMaxHp(enemyData.hp);
                this.SetAtk(enemyData.atk);
                this.SetDef(enemyData.def);
                this.SetWinLabel(enemyData.label_win);
                this.SetLoseLabel(enemyData.label_lose);
                // Each newly loaded enemy starts its battle count at turn 1.
                this.SetBattleTurn(1);
            }
            public void SetWinLabel(string _winLabel)
            {
                this.winLabel = _winLabel;
            }
            public void SetLoseLabel(string _loseLabel)
            {
                this.loseLabel = _loseLabel;
            }

            public void SetNumberAtk(int _numberatk)
            {
                this.numberatk = _numberatk;
            }
            public void SetMinusNumberAtk()
            {
                // Takes one hit off the remaining consecutive-attack count with no lower bound, so
                // a call at 0 gives -1.
                this.numberatk = this.numberatk - 1;
            }
            //バフデバフ全初期化
            public void SetInitState()
            {
                // Clears the buff, debuff, defence, poison, resistance and charge state. HP,
                // attack, defence, enemyActionId and battleTurn are left untouched.
                this.atkbuffturn = 0;
                this.defbuffturn = 0;
                this.atkdebuffturn = 0;
                this.defdebuffturn = 0;
                this.defend = 0;
                this.poisonturn = 0;
                this.ignoredef = 0;
                this.isdefense = 0;
                this.ispoison = 0;
                this.atkmagnification = 0;
                this.defmagnification = 0;
                this.defendvalue = 0;

                this.atkdebuffturn = 0;
                this.defdebuffturn = 0;
                this.buffatk = 0;
                this.buffdef = 0;
                this.chage = 0;
                // Sets the next action to 1 while enemyActionId keeps its current value.
                this.nextActionId = 1;
                this.autoatk = 0;
                this.autodef = 0;

                this.debuffatk = 0;
                this.debuffdef = 0;
                this.buffdebuffdef = 0;
                this.buffdebuffatk = 0;
                this.resistdebuff = 0;
                this.resistdebuffturn = 0;
                this.numberatk = 0;
                // Zeroes avoidance as well, so calling this after SetBattleEnemyId removes the avo
                // that was loaded from the enemy record.
                this.avo = 0;
            }
        }

        //プレイヤー情報クラス
        public class S_PlayerState
        {
            /// <summary>
            /// Sets the starting stats. nowAp is 3 and def is 3 here, while Init uses 5 and 2.
            /// Fields not listed, such as atkcounttoAp, the item buffs and the anti flags, start at
            /// 0.
            /// </summary>
            public S_PlayerState()
            {
                //HPなど初期設定
                this.maxHp = 10;
                this.nowHp = 10;
                this.maxFood = 20;
                this.nowFood = 10;
                this.maxAp = 10;
                this.chage = 0;
                this.earnperturnAp = 3;
                this.startAp = 4;
                this.pulsstartAp = 0;
                this.scriptearnperturnAp = 0;
                this.nowAp = 3;
                this.atk = 10;
                this.def = 3;
                this.cri = 0;
                this.avo = 0;
                this.chaosGauge = 0;
                this.chaosGaugeMax = 30;
                this.maxSkillslot = 3;
                this.maxItemslot = 3;
            }
            public int maxHp
            {
                get;
                set;
            }
            public int nowHp
            {
                get;
                set;
            }
            public int maxAp
            {
                get;
                set;
            }
            public int nowAp
            {
                get;
                set;
            }
            /// <summary>
            /// This is the AP that SetStartAp copies into nowAp. SetStartApPuls adds to it
            /// permanently.
            /// </summary>
            public int startAp //開始時ＡＰ
            {
                get;
                set;
            }
            public int pulsstartAp //開始時ＡＰ+値
            {
                get;
                set;
            }
            public int earnperturnAp //ターンあたりＡＰ回復
            {
                get;
                set;
            }
            /// <summary>
            /// This bonus is folded into earnperturnAp only when SetearnperturnAp runs. Changing it
            /// later does not update earnperturnAp by itself.
            /// </summary>
            public int scriptearnperturnAp //ターンあたりＡＰ回復Script値
            {
                get;
                set;
            }
            public int atkcounttoAp //通常攻撃ターン時ＡＰ回復量
            {
                get;
                set;
            }
            public int itematkcounttoAp //通常攻撃ターン時ＡＰ回復量Item値
            {
                get;
                set;
            }
            public int maxSkillslot
            {
                get;
                set;
            }
            public int maxItemslot
            {
                get;
                set;
            }
            public int chaosGaugeMax
            {
                get;
                set;
            }
            public int chaosGauge
            {
                get;
                set;
            }
            public int atk
            {
                get;
                set;
            }
            /// <summary>
            /// This value is derived as atk plus itematkbuff, and only SetAtkP recomputes it.
            /// Changing atk or the item buff leaves atkP stale until then.
            /// </summary>
            public int atkP
            {
                get;
                set;
            }
            public float atkmagnification
            {
                get;
                set;
            }
            public int def
            {
                get;
                set;
            }
            public int defP
            {
                get;
                set;
            }
            public float defmagnification
            {
                get;
                set;
            }
            public int cri
            {
                get;
                set;
            }
            public int avo
            {
                get;
                set;
            }

            public int chage
            {
                get;
                set;
            }
            public int defend
            {
                get;
                set;
            }
            public int defendvalue
            {
                get;
                set;
            }

            public int isdefense
            {
                get;
                set;
            }
            public int numberatk
            {
                get;
                set;
            }
            public int numberatkcount
            {
                get;
                set;
            }
            public int poisonturn
            {
                get;
                set;
            }
            public int atkbuffturn//攻撃バフターン
            {
                get;
                set;
            }
            public int defbuffturn//防御バフターン
            {
                get;
                set;
            }
            public int atkdebuffturn//攻撃デバフターン
            {
                get;
                set;
            }
            public int defdebuffturn//防御デバフターン
            {
                get;
                set;
            }
            /// <summary>
            /// SetBuffAtkTurn and SetBuffDefTurn add this many turns to every attack or defence
            /// buff set after it. The debuff turn setters do not use it.
            /// </summary>
            public int itembuffextensionturn//延長バフターン
            {
                get;
                set;
            }
            public int buffatk//攻撃力バフ
            {
                get;
                set;
            }
            public int buffdef//防御力バフ
            {
                get;
                set;
            }
            public int debuffatk//攻撃力デバフ
            {
                get;
                set;
            }
            public int debuffdef//防御力デバフ
            {
                get;
                set;
            }
            public int maxFood
            {
                get;
                set;
            }
            public int nowFood
            {
                get;
                set;
            }

            /// <summary>
            /// 部屋の何番目にいるかを表す
            /// </summary>
            public int nowRoomId
            {
                // Holds a position index within the floor's room list. SetNowFloorId resets it to
                // 0.
                get;
                set;
            }
            public int rewardSkill1
            {
                get;
                set;
            }
            public int rewardSkill2
            {
                get;
                set;
            }
            public int rewardSkill3
            {
                get;
                set;
            }
            public int treasureid //スキル攻撃ID
            {
                get;
                set;
            }
            public int antipoison //毒無効
            {
                get;
                set;
            }
            public int antichaos //混沌度上昇無効
            {
                get;
                set;
            }
            public int antifood //満腹度減少無効
            {
                get;
                set;
            }
            public int skillattackcount //スキル攻撃時に増えるカウンター
            {
                get;
                set;
            }
            public int isstunned //スタン
            {
                get;
                set;
            }
            public int isstunnturn //スタンしたターン
            {
                get;
                set;
            }
            public int ispoison //毒付与
            {
                get;
                set;
            }
            public int ignoredef //防御力無視
            {
                get;
                set;
            }
            public int itematkbuff //攻撃力アイテム補正値
            {
                get;
                set;
            }
            public int itemdefbuff //防御力アイテム補正値
            {
                get;
                set;
            }
            public int buffdebuffatk
            {
                get;
                set;
            }
            public int buffdebuffdef
            {
                get;
                set;
            }
            public int nowuseskill //現在発動させてるスキル攻撃カウント
            {
                get;
                set;
            }
            /// <summary>
            /// These two flags hold only what SetSkillCount and Setatkcount write, and nothing in
            /// this class reads them besides the getters.
            /// </summary>
            public bool skillcount
            {
                get;
                set;
            } //アクション受付カウントスキル用
            public bool atkcount
            {
                get;
                set;
            }//アクション受付カウント通常攻撃用
            //getter

            //デバック用
            public void DebugPlayerState(int _maxHp, int _nowHp, int _atk, int _def, int _maxFood, int _nowFood, int _nowAp)
            {
                // Writes the given values directly with no clamping, so nowHp can exceed maxHp
                // here, and nowAp is not limited by maxAp. avoidance is also reset to 0.
                this.maxHp = _maxHp;
                this.nowHp = _nowHp;
                this.atk = _atk;
                this.def = _def;
                this.maxFood = _maxFood;
                this.nowFood = _nowFood;
                this.nowAp = _nowAp;
                this.avo = 0;
            }
            //PlayerStateの初期化

            public void Init()
            {
                //HPなど初期設定
                this.maxHp = 10;
                // Resets the core stats to starting values. It differs from the constructor in
                // nowAp (5 instead of 3) and def (2 instead of 3). Item buffs, anti flags, reward
                // skills and combat counters keep their values.
                this.nowHp = 10;
                this.maxFood = 20;
                this.nowFood = 10;
                this.maxAp = 10;
                this.chage = 0;
                this.earnperturnAp = 3;
                this.startAp = 4;
                this.pulsstartAp = 0;
                this.scriptearnperturnAp = 0;
                this.nowAp = 5;
                this.atk = 10;
                this.def = 2;
                this.cri = 0;
                this.avo = 0;
                this.chaosGauge = 0;
                this.chaosGaugeMax = 30;
                this.maxSkillslot = 3;
                this.maxItemslot = 3;
            }

            //プレイヤーが部屋の何番目にいるかのゲッター
            public int GetNowRoomId
            {
                // The getters, through Getatkcount, return the stored fields unchanged. GetAtkP
                // and GetDefP return whatever SetAtkP and SetDefP last computed.
                get
                {
                    return (this.nowRoomId);
                }
            }
            public int GetMaxHp
            {
                get
                {
                    return (this.maxHp);
                }
            }
            public int GetNowHp
            {
                get
                {
                    return (this.nowHp);
                }
            }
            public int GetMaxAp
            {
                get
                {
                    return (this.maxAp);
                }
            }
            public int GetNowAp
            {
                get
                {
                    return (this.nowAp);
                }
            }
            public int GetearnperturnAp
            {
                get
                {
                    return (this.earnperturnAp);
                }
            }
            public int GetscriptearnperturnAp
            {
                get
                {
                    return (this.scriptearnperturnAp);
                }
            }
            public int GetStartAp
            {
                get
                {
                    return (this.startAp);
                }
            }
            public int GetPulsStartAp
            {
                get
                {
                    return (this.pulsstartAp);
                }
            }
            public int GetChaosGaugeMax
            {
                get
                {
                    return (this.chaosGaugeMax);
                }
            }
            public int GetChaosGauge
            {
                get
                {
                    return (this.chaosGauge);
                }
            }
            public int GetMaxFood
            {
                get
                {
                    return (this.maxFood);
                }
            }
            public int GetNowFood
            {
                get
                {
                    return (this.nowFood);
                }
            }
            public int GetAtk //相手に与えるダメージ（基礎部分）
            {
                get
                {
                    return (this.atk);
                }
            }
            public int GetAtkP //アイテム補正込みの相手に与えるダメージ
            {
                get
                {
                    return (this.atkP);
                }
            }
            public float GetBuffAtkMagnification
            {
                get
                {
                    return (this.atkmagnification);
                }
            }
            public int GetDef
            {
                get
                {
                    return (this.def);
                }
            }
            public int GetDefP //アイテム補正込みの防御値
            {
                get
                {
                    return (this.defP);
                }
            }
            public float GetBuffDefMagnification
            {
                get
                {
                    return (this.defmagnification);
                }
            }
            public int GetCri
            {
                get
                {
                    return (this.cri);
                }
            }
            public int GetAvo
            {
                get
                {
                    return (this.avo);
                }
            }
            public int GetatkcounttoAp //通常攻撃中ＡＰ回復量
            {
                get
                {
                    return (this.atkcounttoAp);
                }
            }
            public int GetitematkcounttoAp //アイテム補正込みの通常攻撃中ＡＰ回復量
            {
                get
                {
                    return (this.itematkcounttoAp);
                }
            }
            public int GetPoisonTurn
            {
                get
                {
                    return (this.poisonturn);
                }
            }
            public int GetNumberAtk
            {
                get
                {
                    return (this.numberatk);
                }
            }
            public int GetBuffAtk
            {
                get
                {
                    return (this.buffatk);
                }
            }
            public int GetBuffDef
            {
                get
                {
                    return (this.buffdef);
                }
            }
            public int GetDeBuffAtk
            {
                get
                {
                    return (this.debuffatk);
                }
            }
            public int GetDeBuffDef
            {
                get
                {
                    return (this.debuffdef);
                }
            }
            public int GetDefend
            {
                get
                {
                    return (this.defend);
                }
            }
            public int GetDefendValue
            {
                get
                {
                    return (this.defendvalue);
                }
            }
            public int GetChage
            {
                get
                {
                    return (this.chage);
                }
            }
            public int GetBuffAtkTurn
            {
                get
                {
                    return (this.atkbuffturn);
                }
            }
            public int GetBuffDefTurn
            {
                get
                {
                    return (this.defbuffturn);
                }
            }
            public int GetDeBuffAtkTurn
            {
                get
                {
                    return (this.atkdebuffturn);
                }
            }
            public int GetDeBuffDefTurn
            {
                get
                {
                    return (this.defdebuffturn);
                }
            }
            public int GetRewardSkill1
            {
                get
                {
                    return (this.rewardSkill1);
                }
            }
            public int GetRewardSkill2
            {
                get
                {
                    return (this.rewardSkill2);
                }
            }
            public int GetRewardSkill3
            {
                get
                {
                    return (this.rewardSkill3);
                }
            }
            public int GetAntiPoison
            {
                get
                {
                    return (this.antipoison);
                }
            }
            public int GetAntiChaos
            {
                get
                {
                    return (this.antichaos);
                }
            }
            public int GetAntiFood
            {
                get
                {
                    return (this.antifood);
                }
            }
            public int GetIsStunned
            {
                get
                {
                    return (this.isstunned);
                }
            }
            public int GetIsStunnTurn
            {
                get
                {
                    return (this.isstunnturn);
                }
            }
            public int GetIsPoison
            {
                get
                {
                    return (this.ispoison);
                }
            }
            public int GetIsDefense
            {
                get
                {
                    return (this.isdefense);
                }
            }
            public int GetIgnoreDef
            {
                get
                {
                    return (this.ignoredef);
                }
            }
            public int GetMaxSkillSlot
            {
                get
                {
                    return (this.maxSkillslot);
                }        //最大スキルスロット
            }
            public int GetMaxItemSlot
            {
                get
                {
                    return (this.maxItemslot);
                }        //最大アイテムスロット
            }
            public int GetItemAtkBuff
            {
                get
                {
                    return (this.itematkbuff);
                }        //アイテム補正値
            }
            public int GetItemDefBuff
            {
                get
                {
                    return (this.itemdefbuff);
                }
            }
            //アイテム補正値
            public int GetSkillAttackCount
            {
                get
                {
                    return (this.skillattackcount);
                }
            }
            public int GetBuffDeBuffAtk
            {
                get
                {
                    return (this.buffdebuffatk);
                }
            }
            public int GetBuffDeBuffDef
            {
                get
                {
                    return (this.buffdebuffdef);
                }
            }
            public int GetTreasureId
            {
                get
                {
                    return (this.treasureid);
                }
            }
            public int GetNowUseSkill
            {
                get
                {
                    return (this.nowuseskill);
                }
            }
            public int GetItemBuffExtensionTurn
            {
                get
                {
                    return (this.itembuffextensionturn);
                }
            }         //延長バフターン
            public bool Getskillcount
            {
                get

                {
                    return (this.skillcount);
                }
            }
            public bool Getatkcount
            {
                get
                {
                    return (this.atkcount);
                }
            }

            //セッター
            //プレイヤーのHPをセットする
            public void SetMaxHp(int _maxHp)
            {
                // Sets the maximum only. nowHp is not lowered, so it can stay above a reduced
                // maximum until the next SetNowHp or SetNowHpUpdate.
                this.maxHp = _maxHp;
            }
            public void SetMaxHpUpdate(int _maxHp)
            {
                // Adds the change to maxHp and keeps the result at least 1. For example, 10 plus
                // -15 gives 1. nowHp is not adjusted.
                this.maxHp = this.maxHp + _maxHp;
                if (this.maxHp < 1)
                {
                    this.maxHp = 1;
                }
            }
            public void SetNowHp(int _nowHp)
            {
                // Clamps HP to the range 0 to maxHp, testing the upper bound first.
                this.nowHp = _nowHp;
                if (this.nowHp > this.maxHp)
                {
                    this.nowHp = this.maxHp;
                }
                if (this.nowHp < 0)
                {
                    this.nowHp = 0;
                }
            }
            public void SetNowHpUpdate(int _nowHp)
            {
                // Adds the change and clamps the result to the range 0 to maxHp. For example, with
                // maxHp 10, nowHp 4 plus 8 gives 10, and 4 minus 9 gives 0.
                this.nowHp = this.nowHp + _nowHp;
                if (this.nowHp > this.maxHp)
                {
                    this.nowHp = this.maxHp;
                }
                if (this.nowHp < 0)
                {
                    this.nowHp = 0;
                }
            }
            //プレイヤーのAPをセットする
            public void SetMaxAp(int _maxAp)
            {
                this.maxAp = _maxAp;
            }
            public void SetNowAp(int _nowAp)
            {
                // Clamps AP to the range 0 to maxAp.
                this.nowAp = _nowAp;
                if (this.nowAp > this.maxAp)
                {
                    this.nowAp = this.maxAp;
                }
                if (this.nowAp < 0)
                {
                    this.nowAp = 0;
                }
            }
            public void SetStartApPuls(int _startAp)
            {
                // Changes the starting AP permanently. nowAp only picks up the change at the next
                // SetStartAp.
                this.startAp = this.startAp + _startAp;
            }
            //開始時ＡＰをセット
            public void SetStartAp()
            {
                // Copies the starting AP into nowAp with no clamp. A startAp above maxAp is kept
                // as it is, for example 12 with maxAp 10.
                this.nowAp = this.startAp;
            }
            public void SetSkillCount(bool _skillcount)
            {
                this.skillcount = _skillcount;
            }

            public void SetMaxApUpdate(int _maxAp)
            {
                // Adds the change to maxAp with a floor of 0. nowAp is not reduced to match.
                this.maxAp = this.maxAp + _maxAp;
                if (this.maxAp < 0)
                {
                    this.maxAp = 0;
                }
            }
            public void SetNowApUpdate(int _nowAp)
            {
                // Adds the change and clamps the result to the range 0 to maxAp. For example, with
                // maxAp 10, nowAp 8 plus 5 gives 10.
                this.nowAp = this.nowAp + _nowAp;
                if (this.nowAp > this.maxAp)
                {
                    this.nowAp = this.maxAp;
                }
                if (this.nowAp < 0)
                {
                    this.nowAp = 0;
                }
            }
            // ターン毎のＡＰ回復Setter
            public void SetearnperturnAp(int _earnperturnAp)
            {
                // An argument of exactly 1 is stored as it is, ignoring the script bonus. Any
                // other value gets the bonus added. For example, with a bonus of 2, passing 3
                // stores 5 and passing 1 stores 1.
                if (_earnperturnAp == 1)
                {
                    this.earnperturnAp = _earnperturnAp;
                }
                else
                {
                    this.earnperturnAp = _earnperturnAp + this.scriptearnperturnAp;
                }

            }
            public void SetscriptearnperturnAp(int _scriptearnperturnAp)
            {
                // Accumulates the bonus. Since SetearnperturnAp reads it, this has to be called
                // first for the bonus to reach earnperturnAp.
                this.scriptearnperturnAp = this.scriptearnperturnAp + _scriptearnperturnAp;

            }
            // ターン毎のＡＰ回復Setter
            public void SetatkcounttoAp(int _atkcounttoAp)
            {
                this.atkcounttoAp = _atkcounttoAp;
            }
            public void SetatkcounttoAp()
            {
                // This overload with no argument replaces the current value with itematkcounttoAp,
                // discarding any amount added through SetatkcountUpAp.
                this.atkcounttoAp = this.itematkcounttoAp;
            }
            public void SetatkcountUpAp(int _atkcounttoAp)
            {
                // Adds to the current value. For example, 1 plus 2 gives 3.
                this.atkcounttoAp = this.atkcounttoAp + _atkcounttoAp;
            }
            public void SetitematkcounttoAp(int _itematkcounttoAp)
            {
                this.itematkcounttoAp = _itematkcounttoAp;
            }

            public void SetConsumptionNowAp(int _nowAp)
            {
                // Subtracts the cost with no lower bound, so AP can go negative. Callers that need
                // a floor use SetNowApUpdate instead.
                this.nowAp = this.nowAp - _nowAp;
            }
            public void SetMaxFood(int _maxFood)
            {
                this.maxFood = _maxFood;
            }
            public void SetMaxFoodUpdate(int _maxFood)
            {
                // Adds to maxFood with a floor of 0. nowFood is not lowered to match.
                this.maxFood = this.maxFood + _maxFood;
                if (this.maxFood < 0)
                {
                    this.maxFood = 0;
                }
            }
            public void SetNowFood(int _nowFood)
            {
                // Clamps the food value to the range 0 to maxFood, testing the upper bound first.
                this.nowFood = _nowFood;
                //満腹度が最大値を超えた場合
                if (this.nowFood > this.maxFood)
                {
                    this.nowFood = this.maxFood;
                }
                //空腹度がゼロを下回った場合
                if (this.nowFood < 0)
                {
                    this.nowFood = 0;
                }
            }

            public void SetNowFoodUpdate(int _nowFood)
            {
                // Adds the change and clamps the result, testing the lower bound first and then
                // the upper. For example, with maxFood 20, 18 plus 5 gives 20.
                this.nowFood = this.nowFood + _nowFood;
                if (this.nowFood < 0)
                {
                    this.nowFood = 0;
                }
                if (this.nowFood > this.maxFood)
                {
                    this.nowFood = this.maxFood;
                }
            }
            public void SetDefend(int _defend)
            {
                this.defend = _defend;
            }
            public void SetChage(int _chage)
            {
                this.chage = _chage;
            }
            public void SetAtk(int _atk)
            {
                this.atk = _atk;
            }
            public void SetAtkP()
            {
                // Computes attack including items. For example, atk 10 and itematkbuff 3 give 13.
                // It has to be called again after SetAtk, SetAtkUpdate or any item-buff change.
                this.atkP = this.atk + this.itematkbuff;
            }
            public void SetDef(int _def)
            {
                this.def = _def;
            }
            public void SetDefP()
            {
                // Computes defence including items, as def plus itemdefbuff, and has the same
                // rule: call it again after either part changes.
                this.defP = this.def + this.itemdefbuff;
            }

            public void SetChaosGaugeMax(int _chaosGaugeMax)
            {
                this.chaosGaugeMax = _chaosGaugeMax;
            }
            public void SetChaosGauge(int _chaosGauge)
            {
                this.chaosGauge = _chaosGauge;
            }
            public void SetChaosGaugeUpData(int _chaosGauge)
            {
                // Adds the change and clamps the gauge to the range 0 to chaosGaugeMax. For
                // example, with max 30, 28 plus 5 gives 30. SetChaosGauge writes without clamping.
                this.chaosGauge = this.chaosGauge + _chaosGauge;
                if (this.chaosGauge < 0)
                {
                    this.chaosGauge = 0;
                }
                if (this.chaosGauge > this.chaosGaugeMax)
                {
                    this.chaosGauge = this.chaosGaugeMax;
                }
            }
            public void SetBuffAtkTurn(int _atkbuffturn)
            {
                // The buff length gets itembuffextensionturn added. For example, 3 turns with an
                // extension of 2 store 5. The defence buff below behaves the same way.
                this.atkbuffturn = _atkbuffturn + this.itembuffextensionturn;
            }
            public void SetBuffDefTurn(int _defbuffturn)
            {
                this.defbuffturn = _defbuffturn + this.itembuffextensionturn;
            }
            public void SetDeBuffAtkTurn(int _atkdebuffturn)
            {
                // Debuff turns are stored without the item extension.
                this.atkdebuffturn = _atkdebuffturn;
            }
            public void SetDeBuffDefTurn(int _defdebuffturn)
            {
                this.defdebuffturn = _defdebuffturn;
            }

            //バフターン経過
            public void SetBuffAtkTurnTime()
            {
                // Counts the attack buff down, as in the enemy class. buffatk is cleared only when
                // the count hits exactly 0, and a call made at 0 gives -1.
                atkbuffturn = atkbuffturn - 1;
                if (this.atkbuffturn == 0)
                {
                    this.buffatk = 0;
                }
            }
            public void SetBuffDefTurnTime()
            {
                this.defbuffturn = this.defbuffturn - 1;
                if (this.defbuffturn == 0)
                {
                    this.buffdef = 0;
                }
            }
            //デバフターン経過
            public void SetDeBuffAtkTurnTime()
            {
                // Counts the attack debuff down and clears debuffatk only when the count hits
                // exactly 0.
                this.atkdebuffturn = this.atkdebuffturn - 1;
                if (this.atkdebuffturn == 0)
                {
                    this.debuffatk = 0;
                }
            }
            public void SetDeBuffDefTurnTime()
            {
                this.defdebuffturn = this.defdebuffturn - 1;
                if (this.defdebuffturn == 0)
                {
                    this.debuffdef = 0;
                }
            }

            public void SetAtkUpdate(int _atk)
            {
                // Adds the change with a floor of 1. For example, 10 minus 12 gives 1. atkP is not
                // recomputed.
                this.atk = this.atk + _atk;
                if (this.atk < 1)
                {
                    this.atk = 1;
                }
            }
            public void SetDefUpdate(int _def)
            {
                // Adds the change to defence with the same floor of 1, and leaves defP stale until
                // SetDefP.
                this.def = this.def + _def;
                if (this.def < 1)
                {
                    this.def = 1;
                }
            }
            public void SetCriUpdate(int _cri)
            {
                // Floors critical at 1, not 0. Starting from the default 0, even a change of 0
                // gives 1.
                this.cri = this.cri + _cri;
                if (this.cri < 1)
                {
                    this.cri = 1;
                }
            }
            public void SetAvoUpdate(int _avo)
            {
                // Floors avoidance at 0.
                this.avo = this.avo + _avo;
                if (this.avo < 0)
                {
                    this.avo = 0;
                }
            }
            public void SetCri(int _cri)
            {
                this.cri = _cri;
            }
            public void SetAvo(int _avo)
            {
                this.avo = _avo;
            }
            public void SetDefendValue(int _defendvalue)
            {
                this.defendvalue = _defendvalue;
            }
            /// <summary>
            /// 割合ダメージのプラス加算処理
            /// </summary>
            /// <param name="_defendvalue"></param>
            public void SetDefendValuePuls(int _defendvalue)
            {
                // Accumulates the percentage-damage value. For example, 10 plus 5 gives 15.
                this.defendvalue = this.defendvalue + _defendvalue;
            }
            public void SetItemAtkBuff(int _itematkbuff)
            {
                this.itematkbuff = _itematkbuff;
            }
            public void SetItemDefBuff(int _itemdefbuff)
            {
                this.itemdefbuff = _itemdefbuff;
            }
            public void SetItemPulsAtkBuff(int _itematkbuff)
            {
                // Accumulates the item attack bonus. atkP keeps its old value until SetAtkP runs.
                this.itematkbuff = this.itematkbuff + _itematkbuff;
            }
            public void SetItemPulsDefBuff(int _itemdefbuff)
            {
                this.itemdefbuff = this.itemdefbuff + _itemdefbuff;
            }
            public void SetBuffDeBuffAtk()
            {
                // Combines buff and debuff into the net value. For example, buffatk 4 and
                // debuffatk -3 give 1.
                this.buffdebuffatk = this.buffatk + this.debuffatk;
            }
            public void SetBuffDeBuffDef()
            {
                this.buffdebuffdef = this.buffdef + this.debuffdef;
            }
            public void MaxSkillSlotUpdata(int _maxSkillslot)
            {
                // Adds the change and clamps the slot count to the range 1 to 6. For example, 5
                // plus 3 gives 6. SetMaxSkillSlot and AddMaxSkillSlot apply no such range.
                this.maxSkillslot = this.maxSkillslot + _maxSkillslot;
                if (this.maxSkillslot > 6)
                {
                    this.maxSkillslot = 6;
                }
                if (this.maxSkillslot < 1)
                {
                    this.maxSkillslot = 1;
                }
            }
            public void MaxItemSlotUpdata(int _maxItemslot)
            {
                // Adds the change and clamps the item slot count to the range 1 to 6, in the same
                // way as the skill slots.
                this.maxItemslot = this.maxItemslot + _maxItemslot;
                if (this.maxItemslot > 6)
                {
                    this.maxItemslot = 6;
                }
                if (this.maxItemslot < 1)
                {
                    this.maxItemslot = 1;
                }
            }


            public void SetItemBuffExtensionTurn(int _itembuffextensionturn)
            {
                this.itembuffextensionturn = _itembuffextensionturn;
            }

            public void SetIsPoison(int _ispoison)
            {
                this.ispoison = _ispoison;
            }



            public void SetTreasureId(int _treasureid)
            {
                this.treasureid = _treasureid;
            }
            /// <summary>
            /// スキル発動時カウント増やす処理
            /// </summary>
            public void SetSkillAttackCountPuls()
            {
                this.skillattackcount = this.skillattackcount + 1;
            }
            public void SetSkillAttackCount(int _skillattackcount)
            {
                // Stores one more than the argument. For example, passing 0 leaves the counter at
                // 1.
                this.skillattackcount = _skillattackcount + 1;
            }
            public void SetMinusAvo()
            {
                // Lowers avoidance by one, not going below 0.
                this.avo = this.avo - 1;
                if (this.avo < 0)
                {
                    this.avo = 0;
                }
            }

            public void SetIsStunned(int _isstunned)
            {
                this.isstunned = _isstunned;
            }
            public void SetIsStunnTurn(int _isstunnturn)
            {
                this.isstunnturn = _isstunnturn;
            }

            public void SetPoisonTurn(int _poisonturn)
            {
                this.poisonturn = _poisonturn;
            }
            public void SetPoisonTurnPuls()
            {
                this.poisonturn = this.poisonturn + 1;
            }
            public void SetNumberAtk(int _numberatk)
            {
                this.numberatk = _numberatk;
            }
            public void SetNumberPulsAtk()
            {
                // Adds the current nowuseskill count to the consecutive-attack count. For example,
                // numberatk 2 with nowuseskill 3 gives 5.
                this.numberatk = this.numberatk + this.nowuseskill;
            }
            public void SetMinusNumberAtk(int _numberatk)
            {
                // Subtracts the given count with no lower bound.
                this.numberatk = this.numberatk - _numberatk;
            }
            public void Setnumberatkcount(int _numberatkcount)
            {
                this.numberatkcount = _numberatkcount;
            }
            public void SetnumbercountPulsAtk()
            {
                this.numberatkcount = this.numberatkcount + 1;
            }
            /// <summary>
            /// 触連撃アビリティを持っていた時にターンをまたいだ戦闘を続けてる時の連撃カウント引き継ぎ処理
            /// </summary>
            public void SetnumbercountPPAtk()
            {
                // Adds the stored numberatkcount on top of numberatk. numberatkcount itself is not
                // reset here, and neither SetInitState nor Init clears it.
                this.numberatk = this.numberatk + this.numberatkcount;
            }
            public void Setatkcount(bool _atkcount)
            {
                this.atkcount = _atkcount;
            }
            public void SetBuffAtk(int _buffatk)
            {
                this.buffatk = _buffatk;
            }
            public void SetBuffAtkMagnification(float _atkmagnification)
            {
                this.atkmagnification = _atkmagnification;
            }
            public void SetBuffDef(int _buffdef)
            {
                this.buffdef = _buffdef;
            }
            public void SetBuffDefMagnification(float _defmagnification)
            {
                this.defmagnification = _defmagnification;
            }
            public void SetDeBuffatk(int _debuffatk)
            {
                this.debuffatk = _debuffatk;
            }
            public void SetDeBuffdef(int _debuffdef)
            {
                this.debuffdef = _debuffdef;
            }

            public void SetMaxSkillSlot(int _maxSkillslot)
            {
                this.maxSkillslot = _maxSkillslot;
            }
            public void AddMaxSkillSlot()
            {
                // Adds one slot with no upper limit, unlike MaxSkillSlotUpdata, which caps the
                // count at 6.
                this.maxSkillslot = this.maxSkillslot + 1;
            }
            public void SetMaxItemSlot(int _maxItemslot)
            {
                this.maxItemslot = _maxItemslot;
            }
            public void AddMaxItemSlot()
            {
                this.maxItemslot = this.maxItemslot + 1;
            }
            public void SetNowUseSkill(int _nowuseskill)
            {
                this.nowuseskill = _nowuseskill;
            }
            public void SetNowUseSkillPlus()
            {
                // Adds one to the active skill count. SetNumberPulsAtk reads this value.
                this.nowuseskill = this.nowuseskill + 1;
            }
            public void SetAntiPoison(int _antipoison)
            {
                this.antipoison = _antipoison;
            }
            public void SetAntiChaos(int _antichaos)
            {
                this.antichaos = _antichaos;
            }
            public void SetAntiFood(int _antifood)
            {
                this.antifood = _antifood;
            }
            public void SetIsDefense(int _isdefense)
            {
                this.isdefense = _isdefense;
            }
            public void SetIgnoreDef(int _ignoredef)
            {
                this.ignoredef = _ignoredef;
            }
            /// <summary>
            /// 報酬スキル１種類目
            /// </summary>
            public void SetRewardSkill1(int _rewardSkill1)
            {
                this.rewardSkill1 = _rewardSkill1;
            }
            /// <summary>
            /// 報酬スキル２種類目
            /// </summary>
            public void SetRewardSkill2(int _rewardSkill2)
            {
                this.rewardSkill2 = _rewardSkill2;
            }
            /// <summary>
            /// 報酬スキル３種類目
            /// </summary>
            public void SetRewardSkill3(int _rewardSkill3)
            {
                this.rewardSkill3 = _rewardSkill3;
            }

            /// <summary>
            /// 現在いる部屋の範囲内にいるたびに行われる
            /// </summary>
            /// <param name="_nowRoomId"></param>
            public void SetNowRoomId(int _nowRoomId)
            {
                // Stores the index as given. SetNowFloorId passes 0 here on every floor change.
                this.nowRoomId = _nowRoomId;
            }
            
            //バフデバフ全初期化
            public void SetInitState()
            {
                // Clears the combat state, including stun, poison, buffs, debuffs and the
                // skill-attack counter. HP, AP, food, stats, item bonuses, nowuseskill and
                // numberatkcount keep their values.
                this.atkbuffturn = 0;
                this.defbuffturn = 0;
                this.atkdebuffturn = 0;
                this.defdebuffturn = 0;
                this.defend = 0;
                this.poisonturn = 0;
                this.ignoredef = 0;
                this.isdefense = 0;
                this.ispoison = 0;
                this.isstunned = 0;
                this.isstunnturn = 0;
                this.skillattackcount = 0;
                this.atkmagnification = 0;
                this.defmagnification = 0;
                this.defendvalue = 0;

                this.atkdebuffturn = 0;
                this.defdebuffturn = 0;
                this.debuffdef = 0;
                this.debuffatk = 0;
                this.buffatk = 0;
                this.buffdef = 0;
                this.chage = 0;
                this.debuffatk = 0;
                this.buffdebuffdef = 0;
                this.buffdebuffatk = 0;

                this.numberatk = 0;
                // Zeroes avoidance too, so any avoidance from SetAvoUpdate is lost whenever this
                // runs.
                this.avo = 0;
            }
        }

        //マップ背景クラス
        public class S_StageBg
        {
            public S_StageBg(int _stageId, int _stageValue)
            {
                // Stores the stage id and stage value given by the caller.
                this.stageId = _stageId;
                this.stageValue = _stageValue;
            }
            public string GetStegeBg
            {
                get
                {
                    return string.Empty;
                }
            }
            public int stageId
            {
                get;
                set;
            }
            public int stageValue
            {
                get;
                set;
            }
        }
        public class D_RewardSkill1
        {
            public D_RewardSkill1()
            {
            }
        }
        //所持ステータス変数クラス
        public class S_StatusVariable
        {
            public S_StatusVariable(int _statusId, string _variableName, int _variableValue)
            {
                // Stores a named integer together with a status id, with all three values taken
                // from the caller.
                this.statusId = _statusId;
                this.variableName = _variableName;
                this.variableValue = _variableValue;
            }
            public int statusId
            {
                get;
                set;
            }
            public string variableName
            {
                get;
                set;
            }
            public int variableValue
            {
                get;
                set;
            }
        }
    }
}

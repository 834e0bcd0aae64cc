/*
 * Drives one room button on the labyrinth map. Initialize finds the room's database row, picks or
 * reuses the event assigned to the room, shows that event's icon on roomIconButtonArea, and then
 * decides whether the button can be clicked. The chosen event is stored through
 * MapListManager.SetRoomEvent into the shared s_roomEventList, so later calls show the stored icon
 * instead of rolling again. When a room lists several events, the static ProbabilityN helpers make
 * a weighted roll among its first N event ids. Clickability follows the player's current room:
 * with none, only room 1 is open; otherwise only the rooms listed as next rooms of the current one
 * are open.
 */
using System;
using System.Collections.Generic;
using CaltaDex;
using CaltaDex.UI;
using UnityEngine;
using System.Linq;
using UnityEngine.Events;

namespace Labyrinth
{
    /// <summary>
    /// 無名グループのRoomObject
    /// </summary>

    public class RoomObject : UIBaseObjectController
    {
        /// <summary>
        /// The single button this object controls, assigned in the inspector. Every method here
        /// changes only its icon, its interactivity or its listeners.
        /// </summary>
        [SerializeField]
        private ButtonController roomIconButtonArea;

        /// <summary>
        /// 'map/'
        /// </summary>
        const string directoryName = "map/";

        /// <summary>
        /// 'icon/'
        /// </summary>
        const string directoryiconName = "icon/";

        /// <summary>
        /// The room row is matched on both floorid and name, so rooms with the same name on
        /// different floors stay distinct, and the first match wins. A matching row must exist,
        /// because its event ids are read below.
        /// </summary>
        public void Initialize(MapList.S_FloorRoomList floorRoom)
        {
            //部屋のDBを見つけて格納
            Room roomData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetRoom().Find(x =>
            {
                //fllorIdが一緒
                if (x.floorid == floorRoom.floorId)
                {
                    //部屋の名前が一緒
                    if (x.name == floorRoom.name)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            });

            // Rooms below 10 use a zero-padded key for their base button setup. For example,
            // roomNum 7 reads the entry named after the button plus "_07".
            if (floorRoom.roomNum < 10)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(roomIconButtonArea, directoryiconName, roomIconButtonArea.name + "_0" + floorRoom.roomNum);
                // Once s_roomEventList holds at least roomNum entries, this room's slot counts as
                // already filled, and its stored icon is shown without a new roll.
                if (MapListManager.Instance.s_roomEventList.Count >= floorRoom.roomNum)
                {

                    // The room's eventid1 is looked up to test charaid, but the icon shown comes
                    // from the stored entry in both branches.
                    CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                     {
                         return x.id == roomData.eventid1;
                     });
                    if (eventData.charaid == 0)
                    {
                        roomIconButtonArea.SetupComponent(directoryiconName + MapListManager.Instance.s_roomEventList[floorRoom.roomNum].icon);
                    }
                    else
                    {
                        roomIconButtonArea.SetupComponent(directoryiconName + MapListManager.Instance.s_roomEventList[floorRoom.roomNum].icon);
                    }
                }
                else
                {
                    // With no second event id the room has a fixed event, so eventid1 is stored
                    // directly and no roll is made.
                    if (roomData.eventid2 == 0)
                    {
                        if (roomData.eventid1 != 0)
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                             {
                                 return x.id == roomData.eventid1;
                             });
                            // Storing the event here sends the next Initialize for this room down
                            // the reuse branch above.
                            MapListManager.Instance.SetRoomEvent(eventData, floorRoom.roomNum);
                            // A charaid of 0 marks a plain event, whose own icon is shown. A
                            // nonzero charaid hands the choice to SetCharaIcon, which picks among
                            // that character's event rows.
                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventData.icon);
                            }
                            else
                            {
                                SetCharaIcon(eventData);
                            }
                        }
                        else
                        {
                            // With eventid1 also 0 the room has no event. The result of looking up
                            // id 0 is still passed to SetRoomEvent, and the blank map icon is
                            // shown instead of an event icon.
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                             {
                                 return x.id == roomData.eventid1;
                             });
                            MapListManager.Instance.SetRoomEvent(eventData, floorRoom.roomNum);

                            roomIconButtonArea.SetupComponent("icon/map_icon_blank");
                        }
                    }
                    else if (roomData.eventid5 != 0)
                    {
                        // The highest nonzero event id sets the width of the roll. eventid5 being
                        // set means a five-way roll, and lower ids are tested only when all higher
                        // ones are 0, so a room with only ids 1 to 3 set uses Probability3.
                        Probability5(roomData, floorRoom.roomNum);
                        // The roll has just written this room's entry, so it is read back to get
                        // the chosen event id and icon.
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        // A null entry leaves the icon as UISetupFromDB set it.
                        if (eventlist != null)
                        {
                            // The character check and the icon both come from the rolled entry.
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                             {
                                 return x.id == eventlist.eventId;
                             });


                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                            }
                            else
                            {
                                //キャライベントを検索
                                int cmdCount = 0;
                                List<CharaEvent> charaEvent = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetCharaEvent().FindAll(x =>
                                {
                                    return x.charaId == eventData.charaid;
                                });
                                foreach (CharaEvent cm in charaEvent)
                                {
                                    cmdCount += 1;
                                }
                                SetCharaIcon(eventData);
                            }
                        }
                    }
                    else if (roomData.eventid4 != 0)
                    {
                        // Four-way roll among eventid1 to eventid4, reached only when eventid5 is
                        // 0.
                        Probability4(roomData, floorRoom.roomNum);
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        if (eventlist != null)
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                             {
                                 return x.id == eventlist.eventId;
                             });
                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                            }
                            else
                            {
                                SetCharaIcon(eventData);
                            }
                        }
                    }
                    else if (roomData.eventid3 != 0)
                    {
                        // Three-way roll among eventid1 to eventid3, reached when eventid4 and
                        // eventid5 are both 0.
                        Probability3(roomData, floorRoom.roomNum);
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        if (eventlist != null)
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                             {
                                 return x.id == eventlist.eventId;
                             });
                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                            }
                            else
                            {
                                SetCharaIcon(eventData);
                            }
                        }
                    }
                    else if (roomData.eventid2 != 0)
                    {
                        // Reached by any remaining room whose eventid3 to eventid5 are all 0,
                        // giving a 50/50 roll between eventid1 and eventid2.
                        Probability2(roomData, floorRoom.roomNum);
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        if (eventlist != null)
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                             {
                                 return x.id == eventlist.eventId;
                             });
                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                            }
                            else
                            {
                                SetCharaIcon(eventData);
                            }
                        }
                    }
                    else if (roomData.eventid1 != 0)
                    {
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                         {
                             return x.id == roomData.eventid1;
                         });
                        if (eventData.charaid == 0)
                        {

                            roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                        }
                        else
                        {
                            SetCharaIcon(eventData);
                        }
                    }
                    else if (roomData.eventid1 == 0)
                    {
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        roomIconButtonArea.SetupComponent("icon/map_icon_blank");
                    }
                }
            }
            else
            {
                // Rooms 10 and above use the number without padding, so roomNum 12 reads the
                // button name plus "_12". The event handling that follows mirrors the branch for
                // rooms below 10.
                DBUtility_Labyrinth.Instance.UISetupFromDB(roomIconButtonArea, directoryiconName, roomIconButtonArea.name + "_" + floorRoom.roomNum);
                if (MapListManager.Instance.s_roomEventList.Count >= floorRoom.roomNum)
                {
                    MapList.S_RoomEventList eventList = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                    // In this branch charaid is read from the stored entry rather than from a
                    // database lookup.
                    if (eventList.charaid == 0)
                    {
                        roomIconButtonArea.SetupComponent(directoryiconName + eventList.icon);
                    }
                    else
                    {
                        roomIconButtonArea.SetupComponent(directoryiconName + MapListManager.Instance.s_roomEventList[floorRoom.roomNum].icon);
                    }
                }
                else
                {
                    // From here the logic matches the low-number branch step for step. The event
                    // is fixed when eventid2 is 0; otherwise a roll sized by the highest nonzero
                    // event id is made.
                    if (roomData.eventid2 == 0)
                    {
                        if (roomData.eventid1 != 0)
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                            {
                                return x.id == roomData.eventid1;
                            });
                            MapListManager.Instance.SetRoomEvent(eventData, floorRoom.roomNum);
                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventData.icon);
                            }
                            else
                            {
                                SetCharaIcon(eventData);
                            }
                        }
                        else
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                            {
                                return x.id == roomData.eventid1;
                            });
                            MapListManager.Instance.SetRoomEvent(eventData, floorRoom.roomNum);
                            MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];

                            roomIconButtonArea.SetupComponent("icon/map_icon_blank");
                        }
                    }
                    else if (roomData.eventid5 != 0)
                    {
                        Probability5(roomData, floorRoom.roomNum);
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        if (eventlist != null)
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                            {
                                return x.id == eventlist.eventId;
                            });
                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                            }
                            else
                            {
                                SetCharaIcon(eventData);
                            }
                        }
                    }
                    else if (roomData.eventid4 != 0)
                    {
                        Probability4(roomData, floorRoom.roomNum);
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        if (eventlist != null)
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                             {
                                 return x.id == eventlist.eventId;
                             });
                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                            }
                            else
                            {
                                SetCharaIcon(eventData);
                            }
                        }
                    }
                    else if (roomData.eventid3 != 0)
                    {
                        Probability3(roomData, floorRoom.roomNum);
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        if (eventlist != null)
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                             {
                                 return x.id == eventlist.eventId;
                             });
                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                            }
                            else
                            {
                                SetCharaIcon(eventData);
                            }
                        }
                    }
                    else if (roomData.eventid2 != 0)
                    {
                        Probability2(roomData, floorRoom.roomNum);
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        if (eventlist != null)
                        {
                            CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                            {
                                return x.id == eventlist.eventId;
                            });
                            if (eventData.charaid == 0)
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                            }
                            else
                            {
                                SetCharaIcon(eventData);
                            }
                        }
                    }
                    else if (roomData.eventid1 != 0)
                    {
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                        {
                            return x.id == roomData.eventid1;
                        });
                        if (eventData.charaid == 0)
                        {

                            roomIconButtonArea.SetupComponent(directoryiconName + eventlist.icon);
                        }
                        else
                        {
                            SetCharaIcon(eventData);
                        }
                    }
                    else if (roomData.eventid1 == 0)
                    {
                        MapList.S_RoomEventList eventlist = MapListManager.Instance.s_roomEventList[floorRoom.roomNum];
                        roomIconButtonArea.SetupComponent("icon/map_icon_blank");
                    }
                }
            }

            // With no current room (GetNowRoomId 0), only room number 1 is clickable. Otherwise
            // RoomActive opens only the rooms linked from the current one.
            if (MapListManager.Instance.s_playerState.GetNowRoomId == 0)
            {
                if (floorRoom.roomNum == 1)
                {
                    roomIconButtonArea.SetInteractive(true);
                }
                else
                {
                    roomIconButtonArea.SetInteractive(false);
                }
            }
            else
            {
                // The room number is passed on, and RoomActive uses it as the index into
                // s_floorRoomList.
                RoomActive(floorRoom.roomNum);
            }
        }
        /// <summary>
        /// Walks the character-event rows of the event's character in database order and shows the
        /// icon of the first uncleared row whose display conditions hold. The break after each
        /// SetupComponent makes row order the priority.
        /// </summary>
        public void SetCharaIcon(CaltaDex.Event eventData)
        {
            int cmdCount = 0;
            //キャライベントを検索
            List<CharaEvent> charaEvent = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetCharaEvent().FindAll(x =>
            {
                // Rows are matched only by character id, so every row of that character is a
                // candidate, whichever event led here.
                return x.charaId == eventData.charaid;
            });
            // Conditions read in-game values. The second condition can also be met by a permanent
            // value when the in-game table lacks that key.
            Dictionary<string, string> igVal = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();
            Dictionary<string, string> pgVal = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllPermans();
            // Rows whose id is in s_clearCharaEvent are skipped. For the others, a dispvariable1
            // of "0" shows the row at once. Otherwise the in-game value named by dispvariable1
            // must exist and read "1", since the dictionary indexer throws KeyNotFoundException
            // for a missing key. Then a dispvariable2 of "0" is enough; if not, that variable must
            // also read "1".
            foreach (CharaEvent cm in charaEvent)
            {
                cmdCount += 1;
                MapList.D_VariableValue MV = MapListManager.Instance.d_variableValue.Find(x =>
                {
                    return x.variablename == cm.clearvariable;
                });
                //今までに行ったことない
                if (!MapListManager.Instance.s_clearCharaEvent.ContainsKey(cm.id))
                {
                    //dispがともに0
                    if (cm.dispvariable1 == "0")
                    {
                        roomIconButtonArea.SetupComponent(directoryiconName + cm.icon);
                        break;
                    }
                    else if (igVal[cm.dispvariable1] == "1" && cm.dispvariable2 == "0")
                    {
                        roomIconButtonArea.SetupComponent(directoryiconName + cm.icon);
                        break;
                    }
                    //dispのふたつがゼロではない
                    else if (cm.dispvariable2 != "0" && igVal[cm.dispvariable1] == "1")
                    {
                        // The second variable is checked in the in-game table first and falls back
                        // to the permanent table only when the in-game table has no such key. If
                        // neither table has the key, the condition fails.
                        if (igVal.ContainsKey(cm.dispvariable2))
                        {
                            if (igVal[cm.dispvariable2] == "1")
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + cm.icon);
                                break;
                            }
                        }
                        else if (pgVal.ContainsKey(cm.dispvariable2))
                        {
                            if (pgVal[cm.dispvariable2] == "1")
                            {
                                roomIconButtonArea.SetupComponent(directoryiconName + cm.icon);
                                break;
                            }
                        }
                    }
                    // cmdCount counts every row visited, cleared ones included. The blank icon
                    // appears only when the last row is reached uncleared and nothing earlier
                    // matched; for example, with three rows where none qualify, the third pass
                    // sets the blank icon. If the last row is already cleared, this check is not
                    // reached and the icon from earlier setup stays.
                    if (cmdCount == charaEvent.Count)
                    {
                        roomIconButtonArea.SetupComponent("icon/map_icon_blank");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// アクティブ表示
        /// </summary>
        /// <param name="roomId"></param>
        public void RoomActive(int roomId)
        {
            // roomId is used as an index into s_floorRoomList, as is the current room from
            // GetNowRoomId. With no current room the button is simply enabled.
            if (MapListManager.Instance.s_playerState.GetNowRoomId == 0)
            {
                roomIconButtonArea.SetInteractive(true);
            }
            else
            {
                // Fetches the database row of the player's current room; its nextroom1 to
                // nextroom3 name the rooms reachable from it.
                Room NowRoomDB = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetRoom().Find(x =>
                {
                    return x.id == MapListManager.Instance.s_floorRoomList[MapListManager.Instance.s_playerState.GetNowRoomId].roomId;
                });
                //今いる部屋から、ほかの部屋に
                MapList.S_FloorRoomList floorRoom = MapListManager.Instance.s_floorRoomList[roomId];
                // The target is clickable when its roomId equals any of the three next-room ids;
                // they are checked 3, 2, 1, and the order does not change the outcome. For
                // example, nextroom1 = 14, nextroom2 = 15 and nextroom3 = 0 enable the rooms whose
                // roomId is 14 or 15.
                if (floorRoom.roomId == NowRoomDB.nextroom3)
                {
                    roomIconButtonArea.SetInteractive(true);
                }
                else
                {
                    if (floorRoom.roomId == NowRoomDB.nextroom2)
                    {
                        roomIconButtonArea.SetInteractive(true);
                    }
                    else
                    {
                        if (floorRoom.roomId == NowRoomDB.nextroom1)
                        {
                            roomIconButtonArea.SetInteractive(true);
                        }
                        else
                        {
                            roomIconButtonArea.SetInteractive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 部屋のイベントをマップのDBにぶち込むメソッド
        /// </summary>
        /// <param name="roomData"></param>
        /// <param name="roomnum"></param>
        /// <returns></returns>
        public static bool Probability5(CaltaDex.Room roomData, int roomnum)
        {
            // Random.value lies between 0 and 1 inclusive, so probability spans 0 to 100, and five
            // 20-wide bands cover it. Above 80 picks eventid5, above 60 eventid4, above 40
            // eventid3, above 20 eventid2, and 0 to 20 eventid1. For example, a roll of 0.63 gives
            // 63 and stores eventid4.
            float probability = UnityEngine.Random.value * 100;
            float SUM = 100;
            if (probability <= SUM && 80 < probability)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid5;
                });
                // The chosen event goes straight into MapListManager under this room number, and
                // the caller reads it back from s_roomEventList.
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 80 && probability > 60)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid4;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 60 && probability > 40)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid3;
                });
                 MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 40 && probability > 20)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid2;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 20 && probability >= 0)
            {
                // The lowest band includes 0 itself, so a roll of exactly 0 still selects
                // eventid1.
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid1;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            return false;
        }
        public static bool Probability4(CaltaDex.Room roomData, int roomnum)
        {
            // Same scheme with four 25-wide bands: above 75 picks eventid4, above 50 eventid3,
            // above 25 eventid2, and 0 to 25 eventid1. A roll of exactly 50.0 falls in the
            // eventid2 band, because each upper bound is inclusive.
            float probability = UnityEngine.Random.value * 100;
            float SUM = 100;
            if (probability <= SUM && 75 < probability)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid4;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 75 && probability > 50)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid3;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 50 && probability > 25)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid2;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 25 && probability >= 0)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid1;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            return false;
        }
        public static bool Probability3(CaltaDex.Room roomData, int roomnum)
        {
            // Three bands split at 66 and 33, so eventid3 gets the range above 66 (34 points) and
            // eventid2 and eventid1 get about 33 each. For example, 33.5 picks eventid2.
            float probability = UnityEngine.Random.value * 100;
            float SUM = 100;
            if (probability <= SUM && 66 < probability)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid3;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 66 && probability > 33)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid2;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 33 && probability >= 0)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid1;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            return false;
        }
        public static bool Probability2(CaltaDex.Room roomData, int roomnum)
        {
            // Two halves: above 50 picks eventid2 and 0 to 50 picks eventid1, so exactly 50 goes
            // to eventid1.
            float probability = UnityEngine.Random.value * 100;
            float SUM = 100;
            if (probability <= SUM && 50 < probability)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid2;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            else if (probability <= 50 && probability >= 0)
            {
                CaltaDex.Event eventData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent().Find(x =>
                {
                    return x.id == roomData.eventid1;
                });
                MapListManager.Instance.SetRoomEvent(eventData, roomnum);
                return true;
            }
            return false;
        }
        private void NextRoom(bool a)
        {

            roomIconButtonArea.SetInteractive(a);
        }

        /// <summary>
        /// ポインター上にした時に、UnityActionを登録するメソッド
        /// </summary>
        /// <param name="method"></param>
        public void SetOnEnter(UnityAction method)
        {
            // Each call adds another listener rather than replacing one, so calling it twice runs
            // both actions. The null-conditional wrapper lets a null action be registered without
            // throwing.
            roomIconButtonArea.onEnter.AddListener(() =>
            {
                method?.Invoke();
            });
        }

        /// <summary>
        /// ポインター移動時に、UnityActionを登録するメソッド
        /// </summary>
        /// <param name="method"></param>
        public void SetOnExit(UnityAction method)
        {
            // Same accumulating, null-tolerant registration as SetOnEnter, for pointer exit.
            roomIconButtonArea.onExit.AddListener(() =>
            {
                method?.Invoke();
            });
        }

        /// <summary>
        /// クリック時に、UnityActionを登録するメソッド
        /// </summary>
        /// <param name="method"></param>
        public void SetOnClick(UnityAction method)
        {
            // Same accumulating, null-tolerant registration as SetOnEnter, for clicks.
            roomIconButtonArea.onClick.AddListener(() =>
            {
                method?.Invoke();
            });
        }

        /// <summary>
        /// MAX値の分ランなを作成
        /// </summary>
        /// <param name="max"></param>
        /// <returns></returns>
        public int[] uniqRandAry(int max)
        {
            // Builds a random permutation of 1 to max by sorting on a fresh Guid for each element,
            // so max 4 could give {3, 1, 4, 2}. Take(max) keeps every element, max 0 yields an
            // empty array, and a negative max makes Enumerable.Range throw
            // ArgumentOutOfRangeException.
            return Enumerable.Range(1, max).OrderBy(n => Guid.NewGuid()).Take(max).ToArray();
        }

        private void Update()
        {
        }

    }

}

/*
 * Drives the dungeon map through TestGame's text commands ("show", "enter", "exit", "click",
 * "wait") and checks both the rendered screen dump and the state held by the MapListManager
 * singleton. Each test starts with TestGame.Boot. Most then call OpenMap, which builds a fixed
 * player state on floor 8, lets an optional tweak change it and only then sets the map scene, so
 * the scene reads the final state. A few tests call RoomObject, MapController or the item methods
 * directly to check room links, the event roll, slot renumbering and item effects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CaltaDex;
using CaltaDex.AdvSystem;
using CaltaDex.UI;
using Labyrinth;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The dungeon map: its screen, rooms, events, items and treasure, and the rules they rest on.
	public class MapTests
	{
		/// <summary>
		/// Shorthand for the singleton that every test and helper here reads and changes.
		/// </summary>
		private static MapListManager Map { get { return MapListManager.Instance; } }

		// The state of the title's debug Z (after ClearGameList), changed by tweak, then the map.
		private static void OpenMap(Action<MapListManager> tweak = null)
		{
			DataBaseHolder_Game db = DataBaseHolder_Game.Instance;
			Map.s_date.Init();
			Map.s_playerState.Init();
			Map.SetD_VariableValue();
			Map.SetSkill(db.GetSkill().Find(x => x.id == 1));
			Map.s_playerState.SetMaxItemSlot(3);
			Map.s_playerState.DebugPlayerState(123, 110, 18, 2, 30, 15, 6);
			Map.s_playerState.SetChaosGaugeUpData(29);
			Map.s_date.SetNowFloorId(8);
			foreach (int id in new[] { 1, 2, 4 }) Map.SetHaveItem(db.GetItem().Find(x => x.id == id));
			Map.SetD_VariableValue();
			Map.s_date.SetGameDiffculty(2);
			Map.SetSkill(db.GetSkill().Find(x => x.id == 86));
			Map.SetSkill(db.GetSkill().Find(x => x.id == 21));
			Map.s_playerState.SetMaxSkillSlot(3);
			// The tweak runs before the map scene is set, so the scene is built from the tweaked
			// state; the last test relies on this when it opens the map with the chaos gauge
			// already at its maximum.
			tweak?.Invoke(Map);
			SceneManager.Instance.SetScene(new MapSceneController());
		}

		/// <summary>
		/// The name of the last entry in OpenScenes, which is the scene on top.
		/// </summary>
		private static string Top { get { return SceneManager.Instance.OpenScenes[SceneManager.Instance.OpenScenes.Count - 1].GetType().Name; } }

		[Fact]
		public void MapOpensShowingTheFloorsRooms()
		{
			TestGame.Boot(true);
			OpenMap();
			// With the defaults from OpenMap, the dump shows floor 8's map and the info panel,
			// with HP 110 and food 15. Only three item slots are drawn, so info_item_4 is absent.
			string screen = TestGame.Run("show");
			Assert.Contains("map_floorname_text  \"地下8階\"", screen);
			Assert.Contains("map_image  [map/map_floor08]", screen);
			Assert.Contains("Room801/map_room  [icon/map_icon_blank]  (button, off)", screen);
			Assert.Contains("Room803/map_room  [icon/map_icon_spring]  (button)", screen);
			Assert.Contains("Room805/map_room  [icon/map_icon_battle]  (button, off)", screen);
			Assert.Contains("info_hp_now  \"110\"", screen);
			Assert.Contains("info_food_now  \"15\"", screen);
			Assert.Contains("info_chaosgauge_bar  [info/map_chaosgauge_bar]  fill=0.97", screen);
			Assert.Contains("info_skill_2  [icon/icon_skill_86]", screen);
			Assert.Contains("info_item_3  [icon/icon_item_04]", screen);
			Assert.DoesNotContain("info_item_4", screen);
			// Entering an interactive room puts the cursor on it and shows its preview window and
			// text.
			screen = TestGame.Run("enter Room803/map_room", "show");
			Assert.Contains("MapCanvas/Cursor", screen);
			Assert.Contains("MapImgSel/map_sel_text  \"澄んだ泉が湧いている。\"", screen);
			Assert.Contains("MapImgSel/map_sel_window  [map/map_sel_window]", screen);
		}

		[Fact]
		public void LeavingARoomHidesOnlyThePreviewItsEnteringShowed()
		{
			TestGame.Boot(true);
			OpenMap();
			// Standard error is captured so the test can check that no exception was logged while
			// rooms were entered and left. The finally block restores the original writer even
			// when an assertion fails.
			TextWriter stderr = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				// An off room shows no preview and its leaving hides none.
				string screen = TestGame.Run("enter Room805/map_room", "exit Room805/map_room", "enter Room803/map_room", "exit Room803/map_room", "show");
				Assert.DoesNotContain("MapImgSel", screen);
				// On when entered, off once the click has moved the player: its leaving still hides the preview.
				screen = TestGame.Run("click Room802/map_room", "show");
				Assert.Contains("Room802/map_room  [icon/map_icon_blank]  (button, off)", screen);
				Assert.DoesNotContain("MapImgSel", screen);
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.DoesNotContain("Exception", log.ToString());
		}

		[Fact]
		public void ClickingAReachableRoomRunsItsEvent()
		{
			TestGame.Boot(true);
			OpenMap();
			// Clicking the off Room805 leaves the current room at 1.
			TestGame.Run("click Room805/map_room");
			Assert.Equal(1, Map.s_playerState.GetNowRoomId);
			// Moving to room 2 counts a turn and eats one food (15 -> 14). It also turns off the
			// spring room 3, which is no longer linked, and makes room 7 clickable.
			string screen = TestGame.Run("click Room802/map_room", "show");
			Assert.Equal(2, Map.s_playerState.GetNowRoomId);
			Assert.Equal(2, Map.s_date.GetTurn);
			Assert.Contains("info_food_now  \"14\"", screen);
			Assert.Contains("Room803/map_room  [icon/map_icon_spring]  (button, off)", screen);
			Assert.Contains("Room807/map_room  [icon/map_icon_chara1]  (button)", screen);
			// After the two-second wait, clicking room 7, a character room, opens the adventure
			// scene and costs one more food (14 -> 13).
			TestGame.Run("wait 2", "click Room807/map_room");
			Assert.Equal("AdventureSceneController", Top);
			Assert.Equal(7, Map.s_playerState.GetNowRoomId);
			Assert.Equal(13, Map.s_playerState.GetNowFood);
		}

		[Fact]
		public void ACharacterRoomPlaysItsNextEventOnlyOnceItsScenarioHasClearedTheLast()
		{
			TestGame.Boot(true);
			OpenMap(m => m.s_playerState.SetNowRoomId(2));
			// The message window's current text, compared after each visit.
			SetTextCurrentValue text = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue;
			foreach (string line in new[] { "旅の剣士「この技を教えてやろう」", "部屋には誰もいないようだ。", "旅の剣士「あの技は返してもらうぞ」", "部屋には誰もいないようだ。" })
			{
				// Her second event waits for the goose.
				if (line.Contains("あの技")) GlobalManager.Instance.UpdateIngame("$have_item17", "1");
				// Each pass puts the player back in room 2 and reopens the map, so room 7 can be
				// clicked again. The lines alternate between an event and the empty-room line,
				// which shows that the next event only plays after the previous scenario has run.
				Map.s_playerState.SetNowRoomId(2);
				SceneManager.Instance.SetScene(new MapSceneController());
				TestGame.Run("wait 2", "click Room807/map_room", "wait 0.1");
				Assert.Equal(line, text.TextCurrent);
				TestGame.Run("click MessageWindow", "wait 0.1");
				Assert.Equal("MapSceneController", Top);
			}
			// After the last visit, the text holds the cleared-heroine count of one.
			Assert.Contains("クリアしたヒロイン：1人", text.TextCurrent);
		}

		[Fact]
		public void AChoiceEventsChoiceGivesItsOutcome()
		{
			TestGame.Boot(true);
			OpenMap();
			// The spring's choice window lists its options, and the third option's text reads as a
			// sorted bag.
			string screen = TestGame.Run("click Room803/map_room", "show");
			Assert.Contains("map_event_text  \"澄んだ泉が湧いている。\"", screen);
			Assert.Contains("map_event_sel3/text  \"荷物を整理した。\"", screen);
			// The first option heals 10 (HP 110 -> 120), closes the event window and shows a
			// notice. The move to room 3 has already eaten one food (15 -> 14).
			screen = TestGame.Run("click map_event_sel1", "show");
			Assert.Contains("notice_message  \"泉の水を飲んだ。HPが10回復した。\"", screen);
			Assert.DoesNotContain("map_event_window", screen);
			Assert.Equal(120, Map.s_playerState.GetNowHp);
			Assert.Equal(3, Map.s_playerState.GetNowRoomId);
			Assert.Equal(14, Map.s_playerState.GetNowFood);
		}

		[Fact]
		public void TheTreasureScreenGivesTheChestsItem()
		{
			TestGame.Boot(true);
			OpenMap();
			// The bag is full: a herb is used first (it asks, then heals and renumbers the slots).
			TestGame.Run("click info_item_1", "click dialog_ok");
			// The slots are keyed from 1: once item 1 is used, items 2 and 4 move down to slots 1
			// and 2.
			Assert.Equal(new[] { 2, 4 }, new[] { Map.s_haveItemList[1].id, Map.s_haveItemList[2].id });
			string screen = TestGame.Run("click Room804/map_room", "click map_event_sel1", "show");
			Assert.Contains("treasure_result  \"聖なるお守りを手に入れた！\"", screen);
			// The chest's item 5 fills slot 3, which the herb freed.
			Assert.Equal(5, Map.s_haveItemList[3].id);
			// After the treasure screen closes, the map is on top again, and the altar room 6,
			// linked to room 4, is now clickable.
			screen = TestGame.Run("click treasure_close", "wait 1", "show");
			Assert.Equal("MapSceneController", Top);
			Assert.Contains("info_item_3  [icon/icon_item_05]", screen);
			Assert.Contains("Room806/map_room  [icon/map_icon_altar]  (button)", screen);
		}

		[Fact]
		public void RoomsAreNumberedFromOneAndOnlyThoseLinkedToTheCurrentOneAreClickable()
		{
			TestGame.Boot(true);
			// Setting the floor loads its rooms. The list is indexed by room number from 1, and
			// roomId is the floor times 100 plus that number (8 -> 808).
			Map.s_date.SetNowFloorId(8);
			Assert.Equal(10, Map.s_floorRoomList.Count);
			Assert.Equal(808, Map.s_floorRoomList[8].roomId);
			GameObject parent = new GameObject("rooms");
			List<RoomObject> rooms = new List<RoomObject>();
			for (int num = 1; num <= 10; num++) rooms.Add(UIManager.Create<RoomObject>(parent, "Room" + num));
			// Returns the first button inside the view of the room with number num.
			ButtonController Button(int num) { return rooms[num - 1].GetComponentsInChildren<ButtonController>()[0]; }
			// No current room: Initialize leaves only room 1 clickable.
			for (int num = 1; num <= 6; num++) rooms[num - 1].Initialize(Map.s_floorRoomList[num]);
			Assert.Equal(new[] { true, false, false }, new[] { Button(1).IsInteractive, Button(2).IsInteractive, Button(6).IsInteractive });
			// Initializing the six rooms adds one entry each to s_roomEventList.
			Assert.Equal(6, Map.s_roomEventList.Count);
			// For each current room, the rooms linked to it: room 1 leads to 2, 3 and 4, room 8 to
			// 9 and 10, and room 9 to none.
			var links = new Dictionary<int, int[]> { { 1, new[] { 2, 3, 4 } }, { 2, new[] { 5, 6, 7 } }, { 8, new[] { 9, 10 } }, { 9, new int[0] } };
			foreach (var link in links)
			{
				Map.s_playerState.SetNowRoomId(link.Key);
				for (int num = 1; num <= 10; num++)
				{
					rooms[num - 1].RoomActive(num);
					// After RoomActive, a button is interactive exactly when its room is in the
					// current room's link list.
					Assert.Equal(Array.IndexOf(link.Value, num) >= 0, Button(num).IsInteractive);
				}
			}
			// A new floor replaces the rooms and events and puts the player before room 1.
			Map.s_date.SetNowFloorId(1);
			Assert.Equal(6, Map.s_floorRoomList.Count);
			Assert.Equal(101, Map.s_floorRoomList[1].roomId);
			Assert.Empty(Map.s_roomEventList);
			Assert.Equal(0, Map.s_playerState.GetNowRoomId);
		}

		[Fact]
		public void TheEventRollPicksTheSlotOfItsBand()
		{
			TestGame.Boot(true);
			Room room = new Room { eventid1 = 0, eventid2 = 1, eventid3 = 7, eventid4 = 8, eventid5 = 11 };
			void Roll(Func<Room, int, bool> probability, int seed, int eventId)
			{
				UnityEngine.Random.InitState(seed);
				// The chosen event is written at the key given as the second argument, here 4.
				Assert.True(probability(room, 4));
				Assert.Equal(eventId, Map.s_roomEventList[4].eventId);
			}
			// Seeds giving 4.0, 24.9, 47.3, 72.6, 81.6: bands of 20 from eventid1 up.
			Roll(RoomObject.Probability5, 14, 0);
			Roll(RoomObject.Probability5, 1, 1);
			Roll(RoomObject.Probability5, 11, 7);
			Roll(RoomObject.Probability5, 0, 8);
			Roll(RoomObject.Probability5, 4, 11);
			// 24.9, 47.3, 60.7, 77.1: bands of 25.
			Roll(RoomObject.Probability4, 1, 0);
			Roll(RoomObject.Probability4, 11, 1);
			Roll(RoomObject.Probability4, 17, 7);
			Roll(RoomObject.Probability4, 2, 8);
			// 29.4, 65.2, 77.1: thirds; 47.3, 51.8: halves.
			Roll(RoomObject.Probability3, 3, 0);
			Roll(RoomObject.Probability3, 19, 1);
			Roll(RoomObject.Probability3, 2, 7);
			Roll(RoomObject.Probability2, 11, 0);
			Roll(RoomObject.Probability2, 13, 1);
			// A room whose first slot is リナ's event 5 rolls 81.6, ミオ's event 6: ミオ's icon.
			Map.s_date.SetNowFloorId(1);
			// Changing the database row of room 105 is enough for Initialize to use the new first
			// event.
			DataBaseHolder_Game.Instance.GetRoom().Find(x => x.id == 105).eventid1 = 5;
			UnityEngine.Random.InitState(4);
			UIManager.Create<RoomObject>(new GameObject("rooms"), "Room105").Initialize(Map.s_floorRoomList[5]);
			Assert.Contains("Room105/map_room  [icon/map_icon_chara2]", TestGame.Run("show"));
		}

		[Fact]
		public void RemovingAnItemRenumbersTheSlotsAndHeldItemsGiveTheirEffects()
		{
			TestGame.Boot(true);
			// Adding item 4 twice gives two separate slots, numbered 1 to 4 in the order they were
			// added.
			foreach (int id in new[] { 1, 4, 5, 4 }) Map.SetItemSctipt(id);
			Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { Map.s_haveItemList[1].num, Map.s_haveItemList[2].num, Map.s_haveItemList[3].num, Map.s_haveItemList[4].num });
			Map.SetItem();
			// SetItem totals the effects of the held items: each item 4 gives 2 defence (two
			// copies make 4), and item 5 gives 1 anti-chaos.
			Assert.Equal(4, Map.s_playerState.GetItemDefBuff);
			Assert.Equal(1, Map.s_playerState.GetAntiChaos);
			MapController map = new GameObject("map").AddComponent<MapController>();
			// Removing slot 2 shifts the later items down and renumbers them, so [1, 4, 5, 4]
			// becomes [1, 5, 4], with num 3 on the last slot.
			map.LostTargetItem(2);
			Assert.Equal(new[] { 1, 5, 4 }, new[] { Map.s_haveItemList[1].id, Map.s_haveItemList[2].id, Map.s_haveItemList[3].id });
			Assert.Equal(3, Map.s_haveItemList[3].num);
			// A slot number that is not held changes nothing.
			map.LostTargetItem(9);
			Assert.Equal(3, Map.s_haveItemList.Count);
			map.LostTargetItem(2);
			// With [1, 4] left, SetItem recomputes rather than adds: defence drops to 2 and
			// anti-chaos to 0.
			Map.SetItem();
			Assert.Equal(2, Map.s_playerState.GetItemDefBuff);
			Assert.Equal(0, Map.s_playerState.GetAntiChaos);
		}

		[Fact]
		public void TheTreasureGoesOnlyIntoAFreeItemSlot()
		{
			TestGame.Boot(true);
			// Three items fill the bag, so treasure 5 is named on screen but not added. The count
			// stays 3, and the full-bag message is shown.
			foreach (int id in new[] { 1, 2, 4 }) Map.SetItemSctipt(id);
			Map.s_playerState.SetTreasureId(5);
			SceneManager.Instance.AddScene(new TreasureGetScrrenSceneController());
			string screen = TestGame.Run("show");
			Assert.Contains("treasure_name  \"聖なるお守り\"", screen);
			// The table's sprite; a part with no row stays as its view has it.
			Assert.Contains("treasure_bg  [map/treasure_bg]", screen);
			Assert.Contains("treasure_close  (button)", screen);
			Assert.Equal(3, Map.s_haveItemList.Count);
			Assert.Contains("持ち物がいっぱいで聖なるお守りを持ちきれない…", screen);
		}

		[Fact]
		public void AtNoFoodTheApPerTurnFallsToOneExceptOnEasy()
		{
			TestGame.Boot(true);
			// With one food, the map already shows the food gauge effect.
			OpenMap(m => m.s_playerState.SetNowFood(1));
			Assert.Contains("info_foodgauge_effect", TestGame.Run("show"));
			// The move eats the last food. On difficulty 2, the AP gained per turn drops to 1.
			string screen = TestGame.Run("click Room802/map_room", "show");
			Assert.Contains("info_food_now  \"0\"", screen);
			Assert.Contains("info_ap_turn  \"1\"", screen);
			Assert.Equal(1, Map.s_playerState.GetearnperturnAp);
			TestGame.Boot(true);
			// The same move on difficulty 1 keeps the AP per turn at 3.
			OpenMap(m => { m.s_playerState.SetNowFood(1); m.s_date.SetGameDiffculty(1); });
			screen = TestGame.Run("click Room802/map_room", "show");
			Assert.Contains("info_food_now  \"0\"", screen);
			Assert.Contains("info_ap_turn  \"3\"", screen);
		}

		[Fact]
		public void ChaosAtItsMaximumOpensTheBadRouteCheck()
		{
			TestGame.Boot(true);
			OpenMap();
			// The chest's second option raises the chaos gauge from 29 to 34 and opens the
			// adventure scene.
			TestGame.Run("click Room804/map_room", "click map_event_sel2");
			Assert.Equal(34, Map.s_playerState.GetChaosGauge);
			Assert.Equal("AdventureSceneController", Top);
			// The charm stops the rise.
			TestGame.Boot(true);
			// Holding item 5 from the start keeps the gauge at 29 after the same choice, and the
			// map stays on top.
			OpenMap(m => m.SetItemSctipt(5));
			TestGame.Run("click Room804/map_room", "click map_event_sel2");
			Assert.Equal(29, Map.s_playerState.GetChaosGauge);
			Assert.Equal("MapSceneController", Top);
			// Entering the map at the maximum goes straight to it.
			TestGame.Boot(true);
			OpenMap(m => m.s_playerState.SetChaosGaugeUpData(1));
			Assert.Equal("AdventureSceneController", Top);
		}
	}
}

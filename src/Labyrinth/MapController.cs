/*
 * Builds and drives the labyrinth map screen: Initialize reads player, floor and room state from
 * MapListManager and the game databases, fills the HUD, and creates one RoomObject per room with
 * hover and click handlers. A room click is routed by the room's event type to a battle scene, an
 * adventure scenario, a character event, a choice window or a plain move. Next, HpHeal, FoodHeal
 * and ChaosIncrease change the shared player state and tween the matching gauges. ItemWindowUpdate
 * and LostTargetItem keep the item slots in step with the held-item dictionary. UpdateScene
 * handles debug keys on each call.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CaltaDex;
using CaltaDex.AdvSystem;
using CaltaDex.UI;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Labyrinth
{
	/// <summary>
	/// Every list below is indexed with the matching private enum, so its Inspector order must
	/// follow that enum's member order.
	/// </summary>
	public class MapController:UIBaseObjectController
	{
		#region ImageController
		[Header("ImageController-------------------------------------------------------------")]
		[SerializeField]private ImageController mapImage;
		[SerializeField]private ImageController floorNameBg;
		[SerializeField]private ImageController chaosGaugeBg;
		[SerializeField]private ImageController chaosGaugeBar;
		[SerializeField]private ImageController infoBg;
		[SerializeField]private ImageController infoHpBer;
		[SerializeField]private ImageController infoHpSlash;
		[SerializeField]private ImageController infoFoodGaugeBar;
		/// <summary>
		/// Warning overlay on the food gauge, shown while current food is 1 or less.
		/// </summary>
		[SerializeField]private ImageController infoFoodGaugeBarEffect;
		[SerializeField]private ImageController infoFoodSlash;
		/// <summary>
		/// Player marker, moved onto the room whose number equals the current room id.
		/// </summary>
		[SerializeField]private ImageController playerImage;
		[SerializeField]private ImageController cursorImage;
		[SerializeField]private ImageController infoSkillWindowImage;
		[SerializeField]private ImageController infoItemWindowImage;
		/// <summary>
		/// Skill icon slots; slot n (counting from 1) shows the n-th held skill.
		/// </summary>
		[SerializeField]private List<ImageController> skillAreaList;
		#endregion
		#region TextMeshProUGUI
		[Header("TextMeshProUGUI-------------------------------------------------------------")]
		[SerializeField]private TextMeshProUGUI mapFloorNameText;
		/// <summary>
		/// Indexed by hpText: current HP, then max HP.
		/// </summary>
		[SerializeField]private List<TextMeshProUGUI> hpTextList;
		/// <summary>
		/// Indexed by apText: current AP, max AP, AP earned per turn.
		/// </summary>
		[SerializeField]private List<TextMeshProUGUI> apTextList;
		[SerializeField]private List<TextMeshProUGUI> foodTextList;
		/// <summary>
		/// Indexed by stateText; the two bonus entries are cleared on Initialize.
		/// </summary>
		[SerializeField]private List<TextMeshProUGUI> stateTextList;
		[SerializeField]private List<TextMeshProUGUI> infoTextList;
		[SerializeField]private List<TextMeshProUGUI> infoSkillWindowList;
		[SerializeField]private List<TextMeshProUGUI> infoItemWindowList;
		#endregion
		#region Canvas
		[Header("Canvas-------------------------------------------------------------")]
		[SerializeField]private GameObject Effectcanvas;
		[SerializeField]private GameObject canvas;
		#endregion
		#region Object
		[Header("Effectobj-------------------------------------------------------------")]
		[SerializeField]private GameObject battleFooddamegeEffectArea;
		/// <summary>
		/// Parent for heal effects spawned when a healing item is used.
		/// </summary>
		[SerializeField]private GameObject battleDamegeEffectArea;
		/// <summary>
		/// Overlay that Next shows and HidePanel hides 1.5 seconds later.
		/// </summary>
		[SerializeField]private GameObject panel;
		[SerializeField]private GameObject HealEffect;
		/// <summary>
		/// Hover cursor; it is hidden at start and on each Next, and shown when the pointer enters
		/// a room.
		/// </summary>
		[SerializeField]private GameObject cursorObj;
		#endregion

		#region ButtonController
		/// <summary>
		/// Item slots; slot n (counting from 1) shows the held item stored under key n.
		/// </summary>
		[SerializeField]private List<ButtonController> itemAreaList;
		/// <summary>
		/// Must be ordered like SystemButtonType: Save, Load, Menu, Config, QuickSave, QuickLoad.
		/// </summary>
		[SerializeField]private List<ButtonController> systemButtonList;
		#endregion

		#region Area
		/// <summary>
		/// Parent under which Initialize creates the RoomObject for each room.
		/// </summary>
		[SerializeField]private GameObject roomAreaObject;
		[SerializeField]private GameObject MapEventCreateobj;
		[SerializeField]private GameObject MapImgSelCreateobj;
		/// <summary> 部屋オブジェクト一覧 </summary>
		private List<RoomObject> roomobjList;
		private RoomObject nowroomobj;
		/// <summary>
		/// Most recently spawned heal effect; HealWait captures it before waiting, so a newer
		/// effect does not change which one it destroys.
		/// </summary>
		private GameObject effectobj;
		/// <summary>
		/// Found by name on the first ItemWindowUpdate and reused afterwards.
		/// </summary>
		private GameObject itemWindow;
		/// <summary>
		/// Choice window for type-4 room events; SelText destroys it before acting on the chosen
		/// option.
		/// </summary>
		private MapEventController mapEventobj;
		/// <summary>
		/// Side panel created on room hover and destroyed on exit; one field is shared by all
		/// rooms.
		/// </summary>
		private MapImgSel mapimgselobj;
		#endregion

		#region Enum
		/// <summary>
		/// Index order of infoSkillWindowList.
		/// </summary>
		private enum skillText
		{
			name,
			level,
			text,
			ap,
		}
		/// <summary>
		/// Index order of infoItemWindowList.
		/// </summary>
		private enum itemText
		{
			name,
			type,
			text,
		}
		/// <summary>
		/// Index order of systemButtonList.
		/// </summary>
		private enum SystemButtonType
		{
			Save,
			Load,
			Menu,
			Config,
			QuickSave,
			QuickLoad,
		}
		private enum stateText
		{
			atk,
			bonusAtk,
			def,
			bonusDef,
		}
		/// <summary>
		/// Index order of infoTextList.
		/// </summary>
		private enum infoText
		{
			playdata,
			difficulry,
		}
		private enum mapImgSel
		{
			left,
			right,
		}
		/// <summary>
		/// Index order of hpTextList.
		/// </summary>
		private enum hpText
		{
			currentHp,
			maxHp,
		}
		/// <summary>
		/// Index order of apTextList.
		/// </summary>
		private enum apText
		{
			currentAp,
			maxAp,
			perturnAp,
		}
		/// <summary>
		/// Index order of foodTextList.
		/// </summary>
		private enum foodText
		{
			currentFood,
			maxFood,
		}
		#endregion

		#region Const
		/// <summary>
		/// Sprite path prefixes passed to UISetupFromDB and SetupComponent, e.g. "icon/" + item
		/// icon.
		/// </summary>
		private const string directoryName = "map/";
		private const string infodirectoryName = "info/";
		private const string icondirectoryName = "icon/";
		private const string directoryCommonName = "common/";
		private const string directory = "menu/";
		#endregion

		#region parameter
		private const int maxHp = 1094;
		/// <summary>
		/// Set by the debug keys in UpdateScene and consumed on the next call, which heals 10 HP.
		/// </summary>
		private bool healflg = false;
		/// <summary>
		/// Option text ids of the open choice event, copied by SetSelId; each choice button passes
		/// its id to SelText.
		/// </summary>
		private int seltextid1;
		private int seltextid2;
		private int seltextid3;
		private bool mapeventflg = false;
		#endregion
		#region Tween
		/// <summary>
		/// Holds the latest tween started by HpHeal, ChaosIncrease or FoodHeal; each call
		/// overwrites it.
		/// </summary>
		private Tween hpgauge;
		#endregion

		/// <summary>
		/// Sets up the map screen in steps that depend on order: player state fixes first, then HUD
		/// texts and icons, then rooms, then gauges, and last the chaos check, which may leave for
		/// a scenario at once.
		/// </summary>
		public void Initialize()
		{
			// A leftover object named GraphicController is destroyed before the map UI is built.
			var gobj = GameObject.Find("GraphicController");
			if (gobj != null)
			{
				Destroy(gobj);
			}

			//canvasの取得
			canvas.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
			canvas.GetComponent<Canvas>().worldCamera = GameManager.Instance.AdvSystemCore.mainCamera;
			Effectcanvas.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
			Effectcanvas.GetComponent<Canvas>().worldCamera = GameManager.Instance.AdvSystemCore.mainCamera;

            // Marks the map as on screen; the battle branch of a room click sets this back to
            // false.
            StatusManager.isGameDisplay = true;
			//初期化
			MapListManager.Instance.SetD_VariableValue();
			MapListManager.Instance.CharaEventData();
			// A room id of 0 means no position yet, so the player starts in room 1.
			if (MapListManager.Instance.s_playerState.GetNowRoomId == 0)
			{
				MapListManager.Instance.s_playerState.SetNowRoomId(1);
			}
			if (StatusManager.isSceneFromLoad)
			{
				StatusManager.isSceneFromLoad = false;
			}
			// The chaos gauge maximum is forced to 30 on every entry, whatever was saved.
			if (MapListManager.Instance.s_playerState.GetChaosGaugeMax != 30)
			{
				MapListManager.Instance.s_playerState.SetChaosGaugeMax(30);
			}
			if (StatusManager.isSceneFromQuickLoad)
			{
				StatusManager.isSceneFromQuickLoad = false;
			}
			//ロードしていないない場合にmapを作る
			if (MapListManager.Instance.s_floorRoomList == null)
			{
				//マップの作成
				MapListManager.Instance.SetRoomData(MapListManager.Instance.s_date.GetNowFloorId);
			}

			//アイテム取得を入れる場所
			MapListManager.Instance.SetItem();
			// Attack and defence are recomputed after items are set, before the status texts below
			// read them.
			MapListManager.Instance.s_playerState.SetAtkP();
			MapListManager.Instance.s_playerState.SetDefP();

			DBUtility_Labyrinth.Instance.UISetupFromDB(battleFooddamegeEffectArea, battleFooddamegeEffectArea.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(battleDamegeEffectArea, battleDamegeEffectArea.name);

			//画像の設定
            DBUtility_Labyrinth.Instance.UISetupFromDB(mapImage, directoryName, mapImage.name);
			// Floor record for the current floor id; its image column gives the map backdrop.
			Floor floordb = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetFloor().
					Find(x => x.id == MapListManager.Instance.s_date.GetNowFloorId);
			mapImage.SetupComponent(directoryName + floordb.image);

			//スキルアイコンの表示
			var skillWindow = GameObject.Find("InfoSkillWindow");
			// The hover panel and the skill info window start hidden; skill onEnter shows the
			// window again.
			panel.SetActive(false);
			skillWindow.SetActive(false);
			// Counted from 1 because it is incremented before the held-skill lookup.
			int skillindex = 0;
			foreach (ImageController skill in skillAreaList)
			{
				G_Uigis s_uigisDB = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Uigis(skill.name);
				DBUtility_Labyrinth.Instance.UISetupFromDB(skill, infodirectoryName, skill.name);
				skillindex++;

				// Example: 2 held skills, max skill slot 4 and 6 icons give icons in slots 1 and
				// 2, empty icons in 3 and 4, and hidden slots 5 and 6.
				if (MapListManager.Instance.s_haveSkillList.Count >= skillindex)
				{
					MapList.S_HaveSkillList skillList = MapListManager.Instance.s_haveSkillList[skillindex];
					skill.SetupComponent(icondirectoryName + skillList.icon);
					// Hover fills the skill window with name, level, AP cost and the G_Text
					// message found by the skill's text id.
					skill.onEnter.AddListener(delegate {
						SingletonMonoBehaviour<AudioManager>.Instance.SysSeSetUp_ForGame("system_oncursor", 0);
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
						G_Text skillTextData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
							.Find(x => x.id == skillList.textid);
						infoSkillWindowList[(int)skillText.name].SetText(skillList.name);
						infoSkillWindowList[(int)skillText.level].SetText(skillList.level.ToString());
						infoSkillWindowList[(int)skillText.ap].SetText(skillList.ap.ToString());
						infoSkillWindowList[(int)skillText.text].SetText(skillTextData.message);
						skillWindow.SetActive(true);
					});
					// Leaving the icon clears all four fields and hides the window again.
					skill.onExit.AddListener(delegate {
						infoSkillWindowList[(int)skillText.name].SetText(string.Empty);
						infoSkillWindowList[(int)skillText.level].SetText(string.Empty);
						infoSkillWindowList[(int)skillText.ap].SetText(string.Empty);
						infoSkillWindowList[(int)skillText.text].SetText(string.Empty);
						skillWindow.SetActive(false);
					});
				}
				else if (skillindex <= MapListManager.Instance.s_playerState.GetMaxSkillSlot)
				{
					// Slot unlocked but no skill held: shows the empty-slot icon.
					skill.SetupComponent("icon/icon_skill_null");
				}
				else
				{
					// Slots past the max skill slot are hidden.
					skill.SetActive(false);
				}
			}
			//アイテムアイコンの表示
			ItemWindowUpdate();
			//HPの表示
			foreach (TextMeshProUGUI text in hpTextList)
			{
                DBUtility_Labyrinth.Instance.UISetupFromDB(text, text.name);
			}
			hpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_playerState.GetNowHp.ToString());
			hpTextList[(int)hpText.maxHp].SetText(MapListManager.Instance.s_playerState.GetMaxHp.ToString());
			//APの表示
			foreach (TextMeshProUGUI text in apTextList)
			{
                DBUtility_Labyrinth.Instance.UISetupFromDB(text, text.name);
			}
			// A start AP of 0 is raised by 4 before SetStartAp applies it.
			if (MapListManager.Instance.s_playerState.GetStartAp == 0)
			{
				MapListManager.Instance.s_playerState.SetStartApPuls(4);
			}
			MapListManager.Instance.s_playerState.SetStartAp();
			apTextList[(int)apText.currentAp].SetText(MapListManager.Instance.s_playerState.GetNowAp.ToString());
			apTextList[(int)apText.maxAp].SetText(MapListManager.Instance.s_playerState.GetMaxAp.ToString());
			// Same food warning rule as in Next and item use: the overlay shows at 1 food or less.
			if (MapListManager.Instance.s_playerState.GetNowFood <= 1)
			{
				infoFoodGaugeBarEffect.SetActive(true);
			}
			else
			{
				infoFoodGaugeBarEffect.SetActive(false);
			}
			// With no food left, per-turn AP drops to 1 in red on all difficulties except 1
			// (EASY); otherwise it is 3 in white.
			if (MapListManager.Instance.s_playerState.GetNowFood <= 0 && MapListManager.Instance.s_date.GetGameDiffculty != 1)
			{
				MapListManager.Instance.s_playerState.SetearnperturnAp(1);
				apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
				Color colcode;
				if (ColorUtility.TryParseHtmlString("#ff0000", out colcode))
				{
					apTextList[(int)apText.perturnAp].color = colcode;
				}
			}
			else
			{
				MapListManager.Instance.s_playerState.SetearnperturnAp(3);
				apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
				Color colcode;
				if (ColorUtility.TryParseHtmlString("#ffffff", out colcode))
				{
					apTextList[(int)apText.perturnAp].color = colcode;
				}
			}
			foreach (TextMeshProUGUI text in infoSkillWindowList)
			{
                DBUtility_Labyrinth.Instance.UISetupFromDB(text, text.name);
			}
			foreach (TextMeshProUGUI text in infoItemWindowList)
			{
                DBUtility_Labyrinth.Instance.UISetupFromDB(text, text.name);
			}
			//食料
			foreach (TextMeshProUGUI text in foodTextList)
			{
                DBUtility_Labyrinth.Instance.UISetupFromDB(text, text.name);
			}
			foodTextList[(int)foodText.currentFood].SetText(MapListManager.Instance.s_playerState.GetNowFood.ToString());
			foodTextList[(int)foodText.maxFood].SetText(MapListManager.Instance.s_playerState.GetMaxFood.ToString());
			//プレイ情報
			foreach (TextMeshProUGUI text in infoTextList)
			{
                DBUtility_Labyrinth.Instance.UISetupFromDB(text, text.name);
			}
			var allIngame = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();
			// Shows the raw string of the in-game variable $count_bonus_clear.
			infoTextList[(int)infoText.playdata].SetText(allIngame["$count_bonus_clear"]);
			// Difficulty codes used here: 1 is EASY, 0 is NORMAL, 2 is HARD; any other value
			// leaves the text unchanged.
			if (MapListManager.Instance.s_date.GetGameDiffculty == 1)
			{
				infoTextList[(int)infoText.difficulry].SetText("EASY");
			}
			else if (MapListManager.Instance.s_date.GetGameDiffculty == 0)
			{
				infoTextList[(int)infoText.difficulry].SetText("NORMAL");
			}
			else if (MapListManager.Instance.s_date.GetGameDiffculty == 2)
			{
				infoTextList[(int)infoText.difficulry].SetText("HARD");
			}
			// システム系
			foreach (ButtonController systembutton in systemButtonList)
            {
                // Each system button loads its common layout and on hover calls NormalButtonSelect
                // with its own name.
                DBUtility_Labyrinth.Instance.UISetupFromDB(systembutton, directoryCommonName, systembutton.name, string.Empty, false);
                systembutton.onEnter.AddListener(delegate
				{
					SystemUtility_Game.NormalButtonSelect(systembutton.name);
				});
			}
			// Sprites are set by SystemButtonType index, so a reordered list shows wrong images
			// and runs wrong actions.
			systemButtonList[(int)SystemButtonType.Save]
									.SetupComponent(directory + "btn_save");
			systemButtonList[(int)SystemButtonType.Load]
									.SetupComponent(directory + "btn_load");
			systemButtonList[(int)SystemButtonType.Menu]
									.SetupComponent(directory + "btn_menu");
			systemButtonList[(int)SystemButtonType.Config]
                                    .SetupComponent(directory + "btn_config");
			systemButtonList[(int)SystemButtonType.QuickSave]
                                    .SetupComponent(directory + "btn_qsave");
            systemButtonList[(int)SystemButtonType.QuickLoad]
                                    .SetupComponent(directory + "btn_qload");

			// Each click runs the adventure system action first, then ButtonClick with the
			// button's name.
			systemButtonList[(int)SystemButtonType.Save].onClick.AddListener(delegate ()
			{
				AdvSystemUtility.GetInstance().SaveButton_Click();
				SystemUtility_Game.ButtonClick(systemButtonList[(int)SystemButtonType.Save].name);
			});
			systemButtonList[(int)SystemButtonType.Load].onClick.AddListener(delegate ()
			{
				AdvSystemUtility.GetInstance().LoadButton_Click();
				SystemUtility_Game.ButtonClick(systemButtonList[(int)SystemButtonType.Load].name);
			});
			systemButtonList[(int)SystemButtonType.Menu].onClick.AddListener(delegate ()
			{
                AdvSystemUtility.GetInstance().CreatePopupmenu(new Vector2());
				SystemUtility_Game.ButtonClick(systemButtonList[(int)SystemButtonType.Menu].name);
			});
			systemButtonList[(int)SystemButtonType.Config].onClick.AddListener(delegate ()
			{
				AdvSystemUtility.GetInstance().ConfigButton_Click();
				SystemUtility_Game.ButtonClick(systemButtonList[(int)SystemButtonType.Config].name);
			});
			systemButtonList[(int)SystemButtonType.QuickSave].onClick.AddListener(delegate ()
			{
				AdvSystemUtility.GetInstance().QuickSaveButton_Click();
                SystemUtility_Game.ButtonClick(systemButtonList[(int)SystemButtonType.QuickSave].name);
            });
			systemButtonList[(int)SystemButtonType.QuickLoad].onClick.AddListener(delegate ()
			{
				AdvSystemUtility.GetInstance().QuickLoadButton_Click();
                SystemUtility_Game.ButtonClick(systemButtonList[(int)SystemButtonType.QuickLoad].name);
			});
			//ステータス系
            foreach (TextMeshProUGUI text in stateTextList)
			{
                DBUtility_Labyrinth.Instance.UISetupFromDB(text, text.name);

			}
			// Base attack and defence come from SetAtkP and SetDefP above; the bonus fields stay
			// empty.
			stateTextList[(int)stateText.atk].SetText(MapListManager.Instance.s_playerState.GetAtkP.ToString());
			stateTextList[(int)stateText.bonusAtk].SetText(string.Empty);
			stateTextList[(int)stateText.def].SetText(MapListManager.Instance.s_playerState.GetDefP.ToString());
			stateTextList[(int)stateText.bonusDef].SetText(string.Empty);
			// Floor record read again for the floor name image under the map directory.
			Floor floor = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetFloor()
										.Find(x => x.id == MapListManager.Instance.s_date.GetNowFloorId);
            DBUtility_Labyrinth.Instance.UISetupFromDB(floorNameBg, directoryName, floorNameBg.name);
            floorNameBg.SetupComponent(directoryName + floor.nameimage);
            DBUtility_Labyrinth.Instance.UISetupFromDB(chaosGaugeBg, infodirectoryName, chaosGaugeBg.name);
            chaosGaugeBg.SetupComponent("info/map_chaosgauge_bg");
            DBUtility_Labyrinth.Instance.UISetupFromDB(chaosGaugeBar, infodirectoryName, chaosGaugeBar.name);
            chaosGaugeBar.SetupComponent("info/map_chaosgauge_bar");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoBg, infodirectoryName, infoBg.name);
            infoBg.SetupComponent("info/info_bg");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoHpBer, infodirectoryName, infoHpBer.name);
            infoHpBer.SetupComponent("info/info_hpgauge_bar");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoSkillWindowImage, infodirectoryName, infoSkillWindowImage.name);
            infoSkillWindowImage.SetupComponent("info/common_window_skill");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoItemWindowImage, infodirectoryName, infoItemWindowImage.name);
            infoItemWindowImage.SetupComponent("info/common_window_item");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoHpSlash, infodirectoryName, infoHpSlash.name);
            infoHpSlash.SetupComponent("info/info_hp_slash");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoFoodGaugeBar, infodirectoryName, infoFoodGaugeBar.name);
            infoFoodGaugeBar.SetupComponent("info/info_foodgauge_bar");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoFoodSlash, infodirectoryName, infoFoodSlash.name);
            infoFoodSlash.SetupComponent("info/info_food_slash");
			//cursorを消す
			cursorObj.SetActive(false);
            DBUtility_Labyrinth.Instance.UISetupFromDB(playerImage, directoryName, playerImage.name);
			playerImage.SetupComponent("map/map_player");
            DBUtility_Labyrinth.Instance.UISetupFromDB(mapFloorNameText, mapFloorNameText.name);

			// Shows the floor name and starts its BGM loop before the rooms are built.
			FloorRoom();
            //UI要素を取得してリストにセット
			roomobjList = new List<RoomObject>();
			//部屋情報
			foreach (MapList.S_FloorRoomList roomObjData in MapListManager.Instance.s_floorRoomList.Values)
			{
				// Room layout record: the first Room whose name equals the floor room's name gives
				// its screen position.
				Room roomData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetRoom()
												.Find(x => {
													if (x.name == roomObjData.name)
													{
														return true;
													}
													return false;
												});
				//一部屋の作成と設定
				var roomObj = UIManager.Create<RoomObject>(roomAreaObject, "Room" + roomObjData.name);
				// Each floor room gets one RoomObject, named "Room" plus the room name, under
				// roomAreaObject.
				roomObj.Initialize(roomObjData);
				// Hover plays the cursor sound, moves the cursor 100 units left of the room and
				// opens a MapImgSel side panel.
				roomObj.SetOnEnter(delegate ()
				{
					cursorObj.SetActive(true);
					//音を鳴らす
                    SingletonMonoBehaviour<AudioManager>.Instance.SysSeSetUp_ForGame("system_oncursor", 0);
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);

                    //表示位置にカーソルを移動
                    cursorObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector2(roomData.pos_x - 100, roomData.pos_y);
					// Rooms at x 980 or more get MapSelLeft and the rest MapSelRight, so the panel
					// opens on the side away from the room.
					if (roomObj.GetPosition().x >= 980)
					{
						mapimgselobj = UIManager.Create<MapImgSel>(GameObject.Find("MapSelCreate").gameObject, "MapImgSel");
						mapimgselobj.Initialize();
						mapimgselobj.MapSelLeft(roomObjData.roomNum);
					}
					else
					{
						mapimgselobj = UIManager.Create<MapImgSel>(GameObject.Find("MapSelCreate").gameObject, "MapImgSel");
						mapimgselobj.Initialize();
						mapimgselobj.MapSelRight(roomObjData.roomNum);
					}
				});
				// Both branches destroy the side panel that the hover created, found through the
				// shared field.
				roomObj.SetOnExit(delegate ()
				{
					if (roomObj.GetPosition().x >= 980)
					{
						Destroy(mapimgselobj.gameObject);
					}
					else
					{
						Destroy(mapimgselobj.gameObject);
					}
				});
				// Click reads the event placed on this room by room number and its Event record,
				// then branches on the event type.
				roomObj.SetOnClick(delegate ()
				{
					//eventData roomData、actionを入力
					MapList.S_RoomEventList eventData = MapListManager.Instance.s_roomEventList[roomObjData.roomNum];
					// Event record found by the room event's id; battle, scenario, character and
					// choice branches read it.
					CaltaDex.Event eveDb = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEvent()
														.Find(x => x.id == eventData.eventId);
					//サウンド関係
					SingletonMonoBehaviour<AudioManager>.Instance.SysSeSetUp_ForGame("system_click", 0);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
					// type: 1 = battle, 2 = adv, 3 = char, 4 = select, 0 = none
					if (eventData.type == 1)
					{
						// Moving into a battle room costs 1 food, tweened over 0.5 seconds like
						// every other move below.
						FoodHeal(-1, 0.5f);
						SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_move_dungeon", 0);
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
						MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
						//描画の破棄
						GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
						GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();
						MapListManager.Instance.s_enemyData.SetBattleEnemyId(eveDb.enemy);
						// Switches to battle with a black fade and marks the map as off screen.
						SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new BattleSceneController(), SceneManager.FadeType.Black);
						StatusManager.isGameDisplay = false;
					}
					else if (eventData.type == 2)
					{
						FoodHeal(-1, 0.5f);
						SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_move_dungeon", 0);
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
						StatusManager.isSceneFromGame = true;
						MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
						// The scenario label drops every ":" and is resolved to a path by
						// returnGlobalLabel; only the file name is passed to LoadScenarioFile.
						string label = eveDb.scriptname.Replace(":", string.Empty);
						string name = string.Empty;
						string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);
						name = Path.GetFileName(path);
						GameManager.Instance.AdvSystemCore.LoadScenarioFile(name, string.Empty, string.Empty);
						SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
					}
					else if (eventData.type == 3)
					{
						// Character room: all events of the event's character are tried in list
						// order, and the first unplayed one whose conditions hold is played.
						List<CharaEvent> charaEvents = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetCharaEvent().FindAll(x => x.charaId == eveDb.charaid);
						int charaIndex = 0;
						//変数取得用
						Dictionary<string, string> ingame = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();
						Dictionary<string, string> permanent = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllPermans();
						// Example: 3 events, the first cleared (count 1), the second with a
						// variable not "1" (count 2), the third with dispvariable1 "0", which
						// plays; the count stays 2, so the fallback below is skipped.
						foreach (var charaEvent in charaEvents)
						{ 
							// Events already in s_clearCharaEvent are counted as passed and never
							// played again.
							if(MapListManager.Instance.s_clearCharaEvent.ContainsKey(charaEvent.id))
							{
								charaIndex++;
								continue;
							}
							// A first condition of "0" means no condition: the event plays at
							// once.
							if (charaEvent.dispvariable1 == "0")
							{
								FoodHeal(-1, 0.5f);
								SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_move_dungeon", 0);
								SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
								MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
								StatusManager.isSceneFromGame = true;
								string label = charaEvent.label.Replace(":", string.Empty);
								string name = string.Empty;
								string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);
								name = Path.GetFileName(path);
								GameManager.Instance.AdvSystemCore.LoadScenarioFile(name, string.Empty, string.Empty);
								SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
								break;
							}
							else if (ingame[charaEvent.dispvariable1] == "1" && charaEvent.dispvariable2 == "0")
							{
								// First variable is "1" and no second condition: play this event.
								FoodHeal(-1, 0.5f);
								SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_move_dungeon", 0);
								SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
								MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
								StatusManager.isSceneFromGame = true;
								string label = charaEvent.label.Replace(":", string.Empty);
								string name = string.Empty;
								string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);
								name = Path.GetFileName(path);
								GameManager.Instance.AdvSystemCore.LoadScenarioFile(name, string.Empty, string.Empty);
								SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
								break;
							}
							//条件式が、ディスプレイと条件の0以外が満たされている、1番目が満たされていた場合
							else if (charaEvent.dispvariable2 != "0" && ingame[charaEvent.dispvariable1] == "1")
							{
								//インゲームで探す
								if (ingame.ContainsKey(charaEvent.dispvariable2))
								{
									//式が満たされていた場合
									if (ingame[charaEvent.dispvariable2] == "1")
									{
										// Second condition is checked in the in-game variables
										// first; an in-game key that is not "1" is not looked up
										// in the permanent variables.
										FoodHeal(-1, 0.5f);
										SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_move_dungeon", 0);
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
										MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
										StatusManager.isSceneFromGame = true;
										string label = charaEvent.label.Replace(":", string.Empty);
										string name = string.Empty;
										string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);
										name = Path.GetFileName(path);
										GameManager.Instance.AdvSystemCore.LoadScenarioFile(name, string.Empty, string.Empty);
										SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
										break;
									}
								}
								//パーマネントで探す
								else if (permanent.ContainsKey(charaEvent.dispvariable2) && permanent[charaEvent.dispvariable2] == "1")
								{
									// Second condition found only in the permanent variables and
									// set to "1": play this event.
									FoodHeal(-1, 0.5f);
									SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_move_dungeon", 0);
									SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
									MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
									StatusManager.isSceneFromGame = true;
									string label = charaEvent.label.Replace(":", string.Empty);
									string name = string.Empty;
									string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);
									name = Path.GetFileName(path);
									GameManager.Instance.AdvSystemCore.LoadScenarioFile(name, string.Empty, string.Empty);
									SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
									break;
								}
							}
							// 再生したイベント (break) は数えない
							charaIndex++;
						}
						//存在するキャライベントの数と本日のイベントが一致しない場合通過するイベントがあるというわけだ
						if (charaIndex == charaEvents.Count)
						{
							// Every event was counted, so none played: the fixed fallback label is
							// used instead, with the same move cost and scene change.
							FoodHeal(-1, 0.5f);
							SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_move_dungeon", 0);
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
							MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
							StatusManager.isSceneFromGame = true;
							// The fixed label goes through the same strip-and-resolve steps as the
							// event labels.
							string label = "９９＿キャライベント無し".Replace(":", string.Empty);
							string name = string.Empty;
							string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);
							name = Path.GetFileName(path);
							GameManager.Instance.AdvSystemCore.LoadScenarioFile(name, string.Empty, string.Empty);
							SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
						}
					}
					else if (eventData.type == 4)
					{
						// Set when a choice event opens; nothing in this class reads it.
						mapeventflg = true;
						mapEventobj = UIManager.Create<MapEventController>(GameObject.Find("MapEventCreate").gameObject, "MapEvent");
						// A text id of 20 shows a notice and advances the turn without building
						// choices. The event window created above is then destroyed.
						if (eventData.textid != 20)
						{
							mapEventobj.Initialize();
							MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
							SetSelId(eveDb);
							mapEventobj.OnClickSel1(delegate ()
							{
								StartCoroutine(SelText(seltextid1, eveDb));
							});
							mapEventobj.OnClickSel2(delegate ()
							{
								StartCoroutine(SelText(seltextid2, eveDb));
							});
							mapEventobj.OnClickSel3(delegate ()
							{
								StartCoroutine(SelText(seltextid3, eveDb));
							});
							mapEventobj.MapEventDisplay(eveDb);
						}
						else
						{
							// The notice text is the G_Text entry with id 20.
							G_Text g_text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
											.Find(x => x.id == eventData.textid);
							DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName(g_text.message, null, string.Empty, false, false, null);
							MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
							Destroy(mapEventobj.gameObject);
							Next();
						}
					}
					else if (eventData.type == 0)
					{
						// Empty room: the player just moves and the turn advances through Next.
						MapListManager.Instance.s_playerState.SetNowRoomId(roomObjData.roomNum);
						Next();
					}
				});
				//現在地設定
				if (MapListManager.Instance.s_playerState.GetNowRoomId == 0)
				{
					// Player marker goes on room 1 when the room id is still 0.
					if (roomObjData.roomNum == 1)
					{
						playerImage.SetPosition(roomData.pos_x, roomData.pos_y);
					}
				}
				else if (roomObjData.roomNum == MapListManager.Instance.s_playerState.GetNowRoomId)
				{
					// Otherwise the marker goes on the room whose number equals the current room
					// id.
					playerImage.SetPosition(roomData.pos_x, roomData.pos_y);
				}
				// Added before positioning, in Values order, which is what roomobjList[roomNum -
				// 1] in Next depends on.
				roomobjList.Add(roomObj);
				roomObj.SetPosition(roomData.pos_x, roomData.pos_y);
			}

			// Final guard so a room id of 0 never stays after the map is built.
			if (MapListManager.Instance.s_playerState.GetNowRoomId == 0)
			{
				MapListManager.Instance.s_playerState.SetNowRoomId(1);
			}
			//ゲージ減少やら増加
			HPDown(MapListManager.Instance.s_playerState.GetNowHp, MapListManager.Instance.s_playerState.GetMaxHp);
			// Gauges are set at once, not tweened, from the stored values.
			FoodDown(MapListManager.Instance.s_playerState.GetNowFood, MapListManager.Instance.s_playerState.GetMaxFood);
			ChaosDown(MapListManager.Instance.s_playerState.GetChaosGauge, MapListManager.Instance.s_playerState.GetChaosGaugeMax);
			var allVarables = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();

			// int.Parse fails if either variable is missing or not a whole number.
			var heroin = int.Parse(allVarables["$count_h_clear"]);
			var bonus = int.Parse(allVarables["$count_bonus_clear"]);
			// The command manager's current text is replaced with a summary of mode, floor name,
			// cleared heroines and clear bonus.
			SetTextCurrentValue tcv = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue;

			Floor nowFloor = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetFloor()
                                               .Find(x => x.id == MapListManager.Instance.s_date.GetNowFloorId);
			// 1=Easy, 0=Normal, 2=Hard
			if (MapListManager.Instance.s_date.GetGameDiffculty == 0)
			{
				// 決め打ちテキストの変更
				string textresult = "MODE：" + "NORMAL" + "/階層：" + nowFloor.dispname 
												+ "\nクリアしたヒロイン：" + heroin.ToString() + "人" + "\nクリアボーナス：" + bonus.ToString();
				tcv.SetTextCurrent(textresult);
			}
			else if (MapListManager.Instance.s_date.GetGameDiffculty == 1)
			{
				var textresult = "MODE：" + "EASY" + "/階層：" + nowFloor.dispname
												+ "\nクリアしたヒロイン：" + heroin.ToString() + "人" + "\nクリアボーナス：" + bonus.ToString();
				tcv.SetTextCurrent(textresult);
			}
			else if(MapListManager.Instance.s_date.GetGameDiffculty == 2)
			{
				var textresult = "MODE：" + "HARD" + "/階層：" + nowFloor.dispname
												+ "\nクリアしたヒロイン：" + heroin.ToString() + "人" + "\nクリアボーナス：" + bonus.ToString();
				tcv.SetTextCurrent(textresult);
			}
			//カオスゲージが最大になった際の処理
			if (MapListManager.Instance.s_playerState.GetChaosGauge >= MapListManager.Instance.s_playerState.GetChaosGaugeMax)
			{
				// A full chaos gauge on entry loads a fixed bad-route scenario and leaves for the
				// adventure scene.
				StatusManager.isSceneFromGame = true;
				GameManager.Instance.AdvSystemCore.LoadScenarioFile(@"２１バッドルート＿チェック.snr", string.Empty, string.Empty);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
			}
		}

		/// <summary>
		/// Rebuilds the item slots from s_haveItemList, keyed from 1. It only adds listeners, so
		/// callers must remove old ones first, as the use-item action does.
		/// </summary>
		public void ItemWindowUpdate()
		{
			// The window is looked up once by name and cached, since it is hidden right after.
			if (itemWindow == null)
			{
				itemWindow = GameObject.Find("InfoItemWindow");
			}
			// Starts hidden; hovering a held item shows it.
			itemWindow.SetActive(false);
			int itemindex = 0;
			foreach (ButtonController item in itemAreaList)
			{
				G_Uigis s_uigisDB = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Uigis(item.name);
				itemindex++;
                DBUtility_Labyrinth.Instance.UISetupFromDB(item, infodirectoryName, item.name, string.Empty, false, false);
				// Example: 2 held items, max item slot 3 and 5 buttons give icons in slots 1 and
				// 2, an empty icon in 3, and hidden slots 4 and 5.
				if (MapListManager.Instance.s_haveItemList.Count != 0 && MapListManager.Instance.s_haveItemList.Count >= itemindex)
				{
					MapList.S_HaveItemList itemList = MapListManager.Instance.s_haveItemList[itemindex];
					// A null entry falls through to the empty-icon or hidden rule below.
					if (itemList != null)
					{
						item.SetupComponent(icondirectoryName + itemList.icon);
						// Hover shows the item name and the G_Text message for its text id; the
						// type field is always cleared.
						item.onEnter.AddListener(delegate {
							//音を鳴らす
							SingletonMonoBehaviour<AudioManager>.Instance.SysSeSetUp_ForGame("system_oncursor", 0);
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
							G_Text itemTextData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
										.Find(x => x.id == itemList.textid);
							infoItemWindowList[(int)itemText.name].SetText(itemList.name);
							infoItemWindowList[(int)itemText.type].SetText(string.Empty);
							infoItemWindowList[(int)itemText.text].SetText(itemTextData.message);
							itemWindow.SetActive(true);
						});
						item.onExit.AddListener(delegate {
							infoItemWindowList[(int)itemText.name].SetText(string.Empty);
							infoItemWindowList[(int)itemText.type].SetText(string.Empty);
							infoItemWindowList[(int)itemText.text].SetText(string.Empty);
							itemWindow.SetActive(false);
						});
						// Only items with consumable equal to 1 get a click handler; others just
						// show info on hover.
						if (itemList.consumable == 1)
						{
							//食材か普通のアイテム
							item.onClick.AddListener(delegate ()
							{
								//音を鳴らす
								SingletonMonoBehaviour<AudioManager>.Instance.SysSeSetUp_ForGame("system_click", 0);
								SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
								// Runs only when the use-item dialog confirms, through the
								// callback passed to DialogCreate below.
								UnityEngine.Events.UnityAction action = delegate () {
									Item itemDb = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetItem()
															.Find(x => x.id == itemList.id);
									//食材の場合
									//食材がガチョウの場合
									if (itemDb.food == 1)
									{
										// One named food item plays its own sound and sets
										// $have_item17 to "0" when that in-game variable exists.
										if (itemList.name == "ガチョウ")
										{
											SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_use_goose", 0);
											SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
											var allIngame = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();
											if (allIngame.ContainsKey("$have_item17"))
											{
												SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame("$have_item17", "0");
											}
										}
										else
										{
											SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_use_food", 0);
											SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
										}
										// A copy of the heal effect prefab is spawned under the
										// food effect area at z -1000 and removed by HealWait one
										// second later.
										effectobj = HealEffect;
										effectobj = Instantiate(effectobj);
										effectobj.transform.SetParent(this.battleFooddamegeEffectArea.transform);
										effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
										// Food rises by the item's value1; the warning overlay and
										// per-turn AP below then use the same rules as Next.
										FoodHeal(itemDb.value1, 0.5f);
										if (MapListManager.Instance.s_playerState.GetNowFood <= 1)
										{
											infoFoodGaugeBarEffect.SetActive(true);
										}
										else
										{
											infoFoodGaugeBarEffect.SetActive(false);
										}
										if (MapListManager.Instance.s_playerState.GetNowFood <= 0 && MapListManager.Instance.s_date.GetGameDiffculty != 1)
										{
											MapListManager.Instance.s_playerState.SetearnperturnAp(1);
											apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
											Color colcode;
											if (ColorUtility.TryParseHtmlString("#ff0000", out colcode))
											{
												apTextList[(int)apText.perturnAp].color = colcode;
											}
										}
										else
										{
											MapListManager.Instance.s_playerState.SetearnperturnAp(3);
											apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
											Color colcode;
											if (ColorUtility.TryParseHtmlString("#ffffff", out colcode))
											{
												apTextList[(int)apText.perturnAp].color = colcode;
											}
										}
										// Started after effectobj is set, so the wait captures
										// this effect.
										StartCoroutine(HealWait());
									}
									//薬関係
									else if (itemDb.heal == 1)
									{
										// Healing item: same effect handling under the damage
										// area, and HP rises by value1.
										SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_use_potion", 0);
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
										effectobj = HealEffect;
										effectobj = Instantiate(effectobj);
										effectobj.transform.SetParent(this.battleDamegeEffectArea.transform);
										effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
										HpHeal(itemDb.value1, 0.5f);
										StartCoroutine(HealWait());
									}
									// The used item is removed by its num and the remaining items
									// are renumbered from 1.
									LostTargetItem(itemList.num);
									foreach(var itemButton in this.itemAreaList)
									{
										// All slot listeners are cleared before the rebuild so
										// handlers do not pile up on reused buttons.
										itemButton.onClick.RemoveAllListeners();
										itemButton.onEnter.RemoveAllListeners();
										itemButton.onExit.RemoveAllListeners();
									}
									ItemWindowUpdate();
								};
								// Opens a confirm dialog; the use action runs only from its
								// confirm callback.
								DialogManager_Labyrinth.Instance.DialogCreate("msg_use_item", null, null, () => { action?.Invoke(); });
							});
						}
					}
					else if (itemindex <= MapListManager.Instance.s_playerState.GetMaxItemSlot)
					{
						// Slot unlocked but its entry is null: shows the empty-slot icon.
						item.SetupComponent("icon/icon_item_null");
					}
					else
					{
						item.SetActive(false);
					}
				}
				else if (itemindex <= MapListManager.Instance.s_playerState.GetMaxItemSlot)
				{
					// No held item for this slot but within the max item slot: shows the
					// empty-slot icon.
					item.SetupComponent("icon/icon_item_null");
				}
				else
				{
					item.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Sets the HP bar to current / max without a tween; max is converted to float, so 30 and
		/// 120 give 0.25.
		/// </summary>
		public void HPDown(float current, int max)
		{
			infoHpBer.GetComponent<Image>().fillAmount = ((current) / (max));
		}
		/// <summary>
		/// Same direct fill for the food bar.
		/// </summary>
		public void FoodDown(float current, int max)
		{
			infoFoodGaugeBar.GetComponent<Image>().fillAmount = ((current) / (max));
		}
		/// <summary>
		/// Same direct fill for the chaos bar.
		/// </summary>
		public void ChaosDown(float current, int max)
		{
			chaosGaugeBar.GetComponent<Image>().fillAmount = ((current) / (max));
		}
		/// <summary>
		/// Shows the current floor's display name and starts its BGM as a loop.
		/// </summary>
		public void FloorRoom()
		{
			Floor nowFloor = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetFloor()
									   .Find(x => x.id == MapListManager.Instance.s_date.GetNowFloorId);
			mapFloorNameText.SetText(nowFloor.dispname);
			SingletonMonoBehaviour<AudioManager>.Instance.SetBgmData_ForGame(nowFloor.bgm, false);
			SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM_ForGame();
		}
		/// <summary>
		/// Removes the first held item whose num equals value and rebuilds the dictionary with keys
		/// 1 to n. Keys are read as 1 to Count, so they must be contiguous; with no match nothing
		/// changes.
		/// </summary>
		public void LostTargetItem(int value)
		{
			//keyメソッドでは参照渡しになるのでForで一回一回回す
			int count = MapListManager.Instance.s_haveItemList.Count;
			bool lostState = false;
			bool loopFlg = false;
			bool oneFlg = false;
			//保持用
			int nextIndex = 0;
			Dictionary<int, MapList.S_HaveItemList> dicBuf = new Dictionary<int, MapList.S_HaveItemList>();
			for (int i = 0; i < count; i++)
			{
				// Dictionary keys start at 1.
				int nowIndex = i + 1;
				loopFlg = false;
				// oneFlg keeps later items with the same num. Example: keys 1, 2, 3 with nums 5,
				// 7, 9 and value 7 remove key 2 and leave dicBuf 1 to num 5 and 2 to num 9.
				if (MapListManager.Instance.s_haveItemList[nowIndex].num == value && oneFlg == false)
				{
					MapListManager.Instance.s_haveItemList.Remove(nowIndex);
					lostState = true;
					loopFlg = true;
					oneFlg = true;
				}
				//入れ替え用
				if (!loopFlg)
				{
					// Kept items get consecutive new keys, closing the gap left by the removed
					// one.
					nextIndex++;
					dicBuf.Add(nextIndex, MapListManager.Instance.s_haveItemList[nowIndex]);
				}
			}
			//一つ消失させる
			if (lostState)
			{
				// On removal the dictionary is rebuilt from the Item database, so each kept entry
				// is a new S_HaveItemList made from its Item record.
				MapListManager.Instance.s_haveItemList.Clear();
				for(int i = 0; i < dicBuf.Count; i++)
				{
					int nowIndex = i + 1;
					Item itemDb = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetItem()
										.Find(x => x.id == dicBuf[nowIndex].id);
					MapList.S_HaveItemList s_ItemList = new MapList.S_HaveItemList();
					// The new key is passed to SetS_Item along with the Item record.
					s_ItemList.SetS_Item(itemDb, nowIndex);
					MapListManager.Instance.s_haveItemList.Add(nowIndex, s_ItemList);
				}
			}
		}
		/// <summary>
		/// Adds amount to current HP, where a negative value damages, and tweens the bar from the
		/// old ratio to the new one. With 50/100 HP and amount = 10, the bar goes 0.5 to 0.6 over
		/// time seconds. The sum is cut to int before it is stored.
		/// </summary>
		public void HpHeal(float amount, float time = 0.5f)
		{
			float before = ((float)MapListManager.Instance.s_playerState.GetNowHp / (float)MapListManager.Instance.s_playerState.GetMaxHp);
			float healbuf = ((float)(MapListManager.Instance.s_playerState.GetNowHp) + amount);
			float after = (healbuf / (MapListManager.Instance.s_playerState.GetMaxHp));
			// HP is stored as the truncated int, while the tween ends at the untruncated ratio.
			MapListManager.Instance.s_playerState.SetNowHp((int)healbuf);
			hpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_playerState.GetNowHp.ToString());
			// Tweens from the ratio before the change, so the bar moves even though the stored
			// value has already changed.
			hpgauge = DOTween.To(() => before, x => infoHpBer.GetComponent<Image>().fillAmount = x, after, time);
		}
		/// <summary>
		/// Adds amount to the chaos gauge and tweens the bar from the old ratio to the new one.
		/// Example: 15 of 30 plus 5 goes 0.5 to about 0.667; the stored value is truncated to int.
		/// </summary>
		public void ChaosIncrease(float amount, float time = 0.5f)
		{
			float before = ((float)MapListManager.Instance.s_playerState.GetChaosGauge / (float)MapListManager.Instance.s_playerState.GetChaosGaugeMax);
			float chaos = ((float)(MapListManager.Instance.s_playerState.GetChaosGauge) + amount);
			float after = (chaos / (MapListManager.Instance.s_playerState.GetChaosGaugeMax));
			MapListManager.Instance.s_playerState.SetChaosGauge((int)chaos);
			hpgauge = DOTween.To(() => before, x => chaosGaugeBar.GetComponent<Image>().fillAmount = x, after, time);
		}
		/// <summary>
		/// Adds amount to food, where -1 is the cost of one move. Example: 5 of 10 with -1 stores 4
		/// and tweens the bar 0.5 to 0.4; the text shows the value read back after storing.
		/// </summary>
		public void FoodHeal(float amount, float time = 0.5f)
		{
			float before = ((float)MapListManager.Instance.s_playerState.GetNowFood / (float)MapListManager.Instance.s_playerState.GetMaxFood);
			float healbuf = ((float)(MapListManager.Instance.s_playerState.GetNowFood) + amount);
			float after = (healbuf / (MapListManager.Instance.s_playerState.GetMaxFood));
			MapListManager.Instance.s_playerState.SetNowFood((int)healbuf);
			foodTextList[(int)foodText.currentFood].SetText(MapListManager.Instance.s_playerState.GetNowFood.ToString());
			hpgauge = DOTween.To(() => before, x => infoFoodGaugeBar.GetComponent<Image>().fillAmount = x, after, time);
		}
		/// <summary>
		/// Destroys the effect that effectobj refers to now, one second later.
		/// </summary>
		private IEnumerator HealWait()
		{
			// Captured before the wait because effectobj may point at a newer effect when the
			// second is over.
			GameObject effect = effectobj;
			yield return new WaitForSeconds(1);
			Destroy(effect);
		}

		/// <summary>
		/// Handles the chosen option of a choice event by its text id: notices and stat changes end
		/// with Next, while treasure ids switch scene. Any other id only closes the window.
		/// </summary>
		public IEnumerator SelText(int seltextid, CaltaDex.Event eveDb)
		{
			// The choice window is closed first on every path, including ids that match no branch.
			Destroy(mapEventobj.gameObject);
			//荷物整理
			if (seltextid == 21)
			{
				// Ids 21, 23, 22, 24, 26 and 60 only show their G_Text notice and advance the
				// turn.
				G_Text g_text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
											.Find(x => x.id == seltextid);
				DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName(g_text.message, null, string.Empty, false, true, null);
				Next();
			}
			else if (seltextid == 23)
			{
				//セーブをする場所
				G_Text g_text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
											.Find(x => x.id == seltextid);
				DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName(g_text.message, null, string.Empty, false, true, null);
				Next();
			}
			else if (seltextid == 25)
			{
				G_Text g_text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
											.Find(x => x.id == seltextid);
				DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName(g_text.message, null, string.Empty, false, true, null);
				// Id 25 waits half a second after its notice before advancing.
				yield return new WaitForSeconds(0.5f);
				Next();
			}
			else if (seltextid == 22 || seltextid == 24 || seltextid == 26)
			{
				G_Text g_text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
											.Find(x => x.id == seltextid);
				DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName(g_text.message, null, string.Empty, false, true, null);
				Next();

			}
			else if (seltextid == 31)
			{
				// Ids 31 to 39 cost 1 food, store the event's treasure id and go to the treasure
				// scene without calling Next.
				FoodHeal(-1, 0.5f);
				MapListManager.Instance.s_playerState.SetTreasureId(eveDb.treasureid);
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_open_chest", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 32)
			{
				FoodHeal(-1, 0.5f);
				MapListManager.Instance.s_playerState.SetTreasureId(eveDb.treasureid);
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_open_chest", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 33)
			{
				FoodHeal(-1, 0.5f);
				MapListManager.Instance.s_playerState.SetTreasureId(eveDb.treasureid);
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_open_chest", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 34)
			{
				FoodHeal(-1, 0.5f);
				MapListManager.Instance.s_playerState.SetTreasureId(eveDb.treasureid);
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_open_chest", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 35)
			{
				FoodHeal(-1, 0.5f);
				MapListManager.Instance.s_playerState.SetTreasureId(eveDb.treasureid);
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_open_chest", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 36)
			{
				FoodHeal(-1, 0.5f);
				MapListManager.Instance.s_playerState.SetTreasureId(eveDb.treasureid);
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_open_chest", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 37)
			{
				FoodHeal(-1, 0.5f);
				MapListManager.Instance.s_playerState.SetTreasureId(eveDb.treasureid);
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_open_chest", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 38)
			{
				FoodHeal(-1, 0.5f);
				MapListManager.Instance.s_playerState.SetTreasureId(eveDb.treasureid);
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_open_chest", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 39)
			{
				FoodHeal(-1, 0.5f);
				MapListManager.Instance.s_playerState.SetTreasureId(eveDb.treasureid);
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_open_chest", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 40)
			{
				// Ids 40 and 41 switch to the treasure scene without a food cost or a new treasure
				// id.
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 41)
			{
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
			}
			else if (seltextid == 42)
			{
				// Ids 42 to 46 switch to the treasure scene and also advance the turn.
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
				Next();
			}
			else if (seltextid == 43)
			{
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
				Next();
			}
			else if (seltextid == 44)
			{
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
				Next();
			}
			else if (seltextid == 45)
			{
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
				Next();
			}
			else if (seltextid == 46)
			{
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TreasureGetScrrenSceneController(), SceneManager.FadeType.Black);
				Next();
			}
			else if (seltextid == 51)
			{
				G_Text g_text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
											.Find(x => x.id == seltextid);
				DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName(g_text.message, null, string.Empty, false, true, null);
				// Id 51 heals 10 HP.
				HpHeal(10, 0.5f);
				Next();
			}
			else if (seltextid == 52)
			{
				G_Text g_text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
											.Find(x => x.id == seltextid);
				DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName(g_text.message, null, string.Empty, false, true, null);
				// Id 52 costs 1 food here and 1 more in Next, so 2 in all.
				FoodHeal(-1, 0.5f);
				Next();
			}
			else if (seltextid == 53)
			{
				G_Text g_text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
											.Find(x => x.id == seltextid);
				DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName(g_text.message, null, string.Empty, false, true, null);
				// Id 53 adds 5 chaos unless the anti-chaos value is 1.
				if (MapListManager.Instance.s_playerState.GetAntiChaos != 1)
				{
					ChaosIncrease(5, 0.5f);
				}
				// Same full-gauge check as at the end of Initialize, run right after the increase.
				if (MapListManager.Instance.s_playerState.GetChaosGauge >= MapListManager.Instance.s_playerState.GetChaosGaugeMax)
				{
					StatusManager.isSceneFromGame = true;
					GameManager.Instance.AdvSystemCore.LoadScenarioFile(@"２１バッドルート＿チェック.snr", string.Empty, string.Empty);
					SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
				}
				// Next runs even when the bad-route scenario was just loaded.
				Next();
			}
			else if (seltextid == 60)
			{
				G_Text g_text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
											.Find(x => x.id == seltextid);
				DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName(g_text.message, null, string.Empty, false, true, null);
				Next();
			}
		}
		/// <summary>
		/// Copies the three option ids so each choice button's closure reads its id when clicked.
		/// </summary>
		private void SetSelId(CaltaDex.Event @event)
		{
			seltextid1 = @event.sel1textid;
			seltextid2 = @event.sel2textid;
			seltextid3 = @event.sel3textid;
		}

		/// <summary>
		/// Advances one turn on the map: every move that stays on the map ends here, costing 1 food
		/// on top of any cost the caller already paid.
		/// </summary>
		public void Next()
		{
			SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_move_dungeon", 0);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
			// The panel covers the map while the turn changes; the Invoke at the end hides it.
			this.panel.SetActive(true);
			cursorObj.SetActive(false);
			// Turn state changes in MapListManager before food and room states are read back
			// below.
			MapListManager.Instance.NextTurn();
			//Foodの減衰
			FoodHeal(-1, 0.5f);
			//差分の設定
			if (MapListManager.Instance.s_playerState.GetNowFood <= 1)
			{
				infoFoodGaugeBarEffect.SetActive(true);
			}
			else
			{
				infoFoodGaugeBarEffect.SetActive(false);
			}
			// Same rule as in Initialize: no food gives 1 AP per turn in red unless difficulty is
			// 1 (EASY), otherwise 3 in white.
			if (MapListManager.Instance.s_playerState.GetNowFood <= 0 && MapListManager.Instance.s_date.GetGameDiffculty != 1)
			{
				MapListManager.Instance.s_playerState.SetearnperturnAp(1);
				apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
				Color colcode;
				if (ColorUtility.TryParseHtmlString("#ff0000", out colcode))
				{
					apTextList[(int)apText.perturnAp].color = colcode;
				}
			}
			else
			{
				MapListManager.Instance.s_playerState.SetearnperturnAp(3);
				apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
				Color colcode;
				if (ColorUtility.TryParseHtmlString("#ffffff", out colcode))
				{
					apTextList[(int)apText.perturnAp].color = colcode;
				}
			}
			// Walks the rooms again to move the player marker and refresh each RoomObject.
			foreach (MapList.S_FloorRoomList roomObjData in MapListManager.Instance.s_floorRoomList.Values)
			{
				Room roomData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetRoom()
												.Find(x => {
													if (x.name == roomObjData.name)
													{
														return true;
													}
													return false;
												});
				// The marker goes to the room set by the click handler before Next was called.
				if (roomObjData.roomNum == MapListManager.Instance.s_playerState.GetNowRoomId)
				{
					playerImage.SetPosition(roomData.pos_x, roomData.pos_y);
				}
				// Finds the object by roomNum - 1, which relies on roomobjList being filled in the
				// same Values order with rooms numbered from 1.
				roomobjList[roomObjData.roomNum - 1].RoomActive(roomObjData.roomNum);
			}
			// The panel shown earlier in Next covers the map for 1.5 seconds.
			Invoke(nameof(HidePanel), 1.5f);
		}
		/// <summary>
		/// Called through Invoke by name from Next, so renaming it needs the nameof there to
		/// follow.
		/// </summary>
		public void HidePanel()
		{
			this.panel.SetActive(false);
		}

		/// <summary>
		/// Processes debug keys and a pending heal on each call.
		/// </summary>
		public void UpdateScene()
		{
			// Keys only work in Debug game mode: Z and C queue a 10 HP heal, T opens the skill
			// overwrite dialog.
			if(StatusManager.gameMode == StatusManager.GameMode.Debug)
			{
				if (Input.GetKeyDown(KeyCode.Z))
				{
					healflg = true;
				}
				if (Input.GetKeyDown(KeyCode.C))
				{
					healflg = true;
				}
				if (Input.GetKeyDown(KeyCode.T))
				{
					DialogManager_Labyrinth.Instance.SkillSelectDialogCreate("mgs_skill_overwrite");
				}
			}

			// The flag is cleared before healing, so one key press gives one heal.
			if (healflg)
			{
				healflg = false;
				HpHeal(10, 0.5f);
			}
		}
	}
}

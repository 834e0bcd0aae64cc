/*
 * Prepares the battle screen when a fight begins. It removes the scene's GraphicController object
 * and points both canvases at the adventure system's main camera. It then resets per-battle values
 * in MapListManager's player and enemy state and configures every UI element from the database.
 * Skill and item slots are filled from the owned-skill and owned-item lists, and their hover and
 * click listeners read shared state such as selectSkillList, nowAp and the enemy's action ids when
 * the event fires, not when the listener is added. The enemy row found in the database is looked
 * up once and reused by the name and action tooltips. The method ends by calling EnemyData and the
 * four gauge methods, so those run only after every component has been set up.
 */
using System;
using System.Collections.Generic;
using CaltaDex;
using CaltaDex.UI;
using TMPro;
using UnityEngine;

namespace Labyrinth
{
    public partial class BattleController : UIBaseObjectController
    {
        /// <summary>
        /// Meant to run once per controller. Each AddListener call below appends to the control's
        /// event, so calling Initialize again on the same controller would register every handler a
        /// second time, and one click would then run it twice.
        /// </summary>
        public void Initialize()
        {
            // GameObject.Find only searches active objects by name, so an inactive
            // GraphicController is left in place. Destroy removes the object at the end of the
            // current frame, not immediately.
            GameObject graphicController = GameObject.Find("GraphicController");
            if (graphicController != null)
            {
                UnityEngine.Object.Destroy(graphicController);
            }


            // Setting both canvases to ScreenSpaceCamera with the adventure system's main camera
            // makes them render through that camera. The normal UI and the effect canvas then
            // share one view.
            canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            canvas.GetComponent<Canvas>().worldCamera = GameManager.Instance.AdvSystemCore.mainCamera;
            Effectcanvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            Effectcanvas.GetComponent<Canvas>().worldCamera = GameManager.Instance.AdvSystemCore.mainCamera;

            // Turns the game display flag on and raises startflag. Both are read outside this
            // method.
            StatusManager.isGameDisplay = true;
            startflag = true;


            // Per-battle counters are reset before any UI text is filled, because the texts below
            // (turn, attack, defence, AP) are read straight from this state. A battle starts on
            // turn 1 whatever turn was stored.
            if (MapListManager.Instance.s_enemyData.GetBattleTurn != 1)
            {
                MapListManager.Instance.s_enemyData.SetBattleTurn(1);
            }
            // Attack and defence are recomputed here, before stateTextList shows GetAtkP and
            // GetDefP further down.
            MapListManager.Instance.s_playerState.SetAtkP();
            MapListManager.Instance.s_playerState.SetDefP();
            // Both branches set the same values, so whatever action id was stored, the enemy
            // starts with current action 1 and next action 2. The Eaction tooltips below read
            // these ids when they are hovered.
            if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 0)
            {
                MapListManager.Instance.s_enemyData.SetEnemyActionId(1);
                MapListManager.Instance.s_enemyData.SetNextActionId(2);
            }
            else
            {

                MapListManager.Instance.s_enemyData.SetEnemyActionId(1);
                MapListManager.Instance.s_enemyData.SetNextActionId(2);
            }

            // Status flags use 1 for set and 0 for clear. Player stun, player poison and enemy
            // poison do not carry into a new battle. Stun matters in the skill click handler
            // below, which refuses skills while GetIsStunned is 1.
            if (MapListManager.Instance.s_playerState.GetIsStunned == 1)
            {
                MapListManager.Instance.s_playerState.SetIsStunned(0);
            }
            if (MapListManager.Instance.s_playerState.GetIsPoison == 1)
            {
                MapListManager.Instance.s_playerState.SetIsPoison(0);
            }
            if (MapListManager.Instance.s_enemyData.GetIsPoison == 1)
            {
                MapListManager.Instance.s_enemyData.SetIsPoison(0);
            }

            // Attack counters, the skill in use, the chaos gauge maximum (fixed at 30) and
            // atkcounttoAp are all reset, so no value from the previous fight leaks into this one.
            // ChaosDown at the end reads the maximum set here.
            MapListManager.Instance.s_playerState.SetNumberAtk(0);
            MapListManager.Instance.s_enemyData.SetNumberAtk(0);
            MapListManager.Instance.s_playerState.SetNowUseSkill(0);
            if (MapListManager.Instance.s_playerState.GetChaosGaugeMax != 30)
            {
                MapListManager.Instance.s_playerState.SetChaosGaugeMax(30);
            }
            if (MapListManager.Instance.s_playerState.GetatkcounttoAp != 0)
            {
                MapListManager.Instance.s_playerState.SetatkcounttoAp(0);
            }

            // Player battle icons get their layout and sprite from the database and are then
            // hidden. Initialize leaves them hidden.
            foreach (ImageController imageController in battleIconList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(imageController, battledirectoryName, imageController.name);
                imageController.SetActive(false);
            }

            foreach (ImageController icon in EbattleIconList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(icon, battledirectoryName, icon.name);
            }

            // Each of the seven enemy icons gets its own sprite path and starts hidden.
            // EbattleIconList must hold at least seven entries, or the fixed indexes here throw.
            EbattleIconList[0].SetupComponent("battle/battle_icon_1");
            EbattleIconList[0].SetActive(false);
            EbattleIconList[1].SetupComponent("battle/battle_icon_2");
            EbattleIconList[1].SetActive(false);
            EbattleIconList[2].SetupComponent("battle/battle_icon_3");
            EbattleIconList[2].SetActive(false);
            EbattleIconList[3].SetupComponent("battle/battle_icon_4");
            EbattleIconList[3].SetActive(false);
            EbattleIconList[4].SetupComponent("battle/battle_icon_5");
            EbattleIconList[4].SetActive(false);
            EbattleIconList[5].SetupComponent("battle/battle_icon_6");
            EbattleIconList[5].SetActive(false);
            EbattleIconList[6].SetupComponent("battle/battle_icon_7");
            EbattleIconList[6].SetActive(false);

            // The enemy action window background and its texts get database layout only. Their
            // text is not written in this method.
            DBUtility_Labyrinth.Instance.UISetupFromDB(windowEnemyActionBg, battledirectoryName, windowEnemyActionBg.name);

            foreach (TextMeshProUGUI textMeshProUGUI in windowEnemyActionTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            foreach (TextMeshProUGUI textMeshProUGUI in apTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            // A start AP of 0 is treated as unset and is raised by 4 through SetStartApPuls before
            // SetStartAp applies it. The current and maximum AP texts are then read from nowAp and
            // maxAp, so they show the values after that step.
            if (MapListManager.Instance.s_playerState.GetStartAp == 0)
            {
                MapListManager.Instance.s_playerState.SetStartApPuls(4);
            }

            MapListManager.Instance.s_playerState.SetStartAp();
            apTextList[(int)apText.currentAp].SetText(MapListManager.Instance.s_playerState.nowAp.ToString());
            apTextList[(int)apText.maxAp].SetText(MapListManager.Instance.s_playerState.maxAp.ToString());
            // Food at 1 or below turns on the food gauge warning effect. The AP branch below uses
            // the stricter test of 0 or below.
            if (MapListManager.Instance.s_playerState.GetNowFood <= 1)
            {
                infoFoodGaugeBarEffect.SetActive(true);
            }
            else
            {
                infoFoodGaugeBarEffect.SetActive(false);
            }
            // Per-turn AP income depends on food and difficulty. With no food on any difficulty
            // except 1 (shown as EASY below), income drops to 1 and its text turns red; otherwise
            // it is 3 in white. For example, food 0 on NORMAL gives 1 in red, food 0 on EASY gives
            // 3 in white, and food 1 on HARD gives 3 in white while the warning effect above is
            // still on.
            if (MapListManager.Instance.s_playerState.GetNowFood <= 0
            && MapListManager.Instance.s_date.GetGameDiffculty != 1)
            {
                MapListManager.Instance.s_playerState.SetearnperturnAp(1);
                apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
                Color color;
                // TryParseHtmlString returns false on a string it cannot parse, and then the
                // colour assignment is skipped and the text keeps its previous colour.
                if (ColorUtility.TryParseHtmlString("#ff0000", out color))
                {
                    // `Color` 型の変数が正しく作成された場合の処理
                    apTextList[(int)apText.perturnAp].color = color;
                }
            }
            else
            {
                MapListManager.Instance.s_playerState.SetearnperturnAp(3);
                apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
                Color color;
                if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                {
                    // `Color` 型の変数が正しく作成された場合の処理
                    apTextList[(int)apText.perturnAp].color = color;
                }
            }

            // Both dictionaries are replaced rather than cleared, so anything left from an earlier
            // battle is dropped. selectSkillList maps the order in which a skill was picked (0, 1,
            // 2 ...) to the owned-skill number. Its Count also serves as the index of the next
            // free action slot.
            loadedEffects = new Dictionary<string, GameObject>();

            selectSkillList = new Dictionary<int, int>();

            // The windows are found while they are still active, because GameObject.Find skips
            // inactive objects. The references are kept in locals for the hover listeners, which
            // could not find the windows again after SetActive(false).
            GameObject skillWindow = GameObject.Find("InfoSkillWindow");
            GameObject itemWindow = GameObject.Find("InfoItemWindow");

            skillWindow.SetActive(false);
            itemWindow.SetActive(false);

            // count is the 1-based position of the slot being set up. It serves both as the lookup
            // position into s_haveSkillList and as the value compared with GetMaxSkillSlot.
            int count = 0;

            foreach (ButtonController skillarea in skillAreaList)
            {
                G_Uigis G_Uigis = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Uigis(skillarea.name);

                DBUtility_Labyrinth.Instance.UISetupFromDB(skillarea, infodirectoryName, skillarea.name);
                count += 1;
                int j = count - 1;
                // A slot with a matching owned skill gets the skill's icon and three listeners.
                // item and skillarea are new variables on each pass, so each listener keeps its
                // own slot's skill and button.
                if (MapListManager.Instance.s_haveSkillList.Count >= count)
                {
                    MapList.S_HaveSkillList item = MapListManager.Instance.s_haveSkillList[count];
                    skillarea.SetupComponent(icondirectoryName + item.icon);
                    // Hovering fills the skill window with the entry's name, level and AP cost,
                    // plus the message of the G_Text row whose id equals item.textid. That row
                    // must exist, because its message is read without a check.
                    skillarea.onEnter.AddListener(() =>
                    {
                        AudioManager.Instance.SysSeSetUp_ForGame("system_oncursor", 0);
                        AudioManager.Instance.PlaySysSE(0);
                        G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == item.textid);
                        infoSkillWindowList[(int)skillText.name].SetText(item.name);
                        infoSkillWindowList[(int)skillText.level].SetText(item.level.ToString());
                        infoSkillWindowList[(int)skillText.ap].SetText(item.ap.ToString());
                        infoSkillWindowList[(int)skillText.text].SetText(G_Text.message);
                        skillWindow.SetActive(true);
                    });
                    // Leaving clears all four texts before hiding the window, so an old
                    // description never shows on the next hover.
                    skillarea.onExit.AddListener(() =>
                    {
                        infoSkillWindowList[(int)skillText.name].SetText(String.Empty);
                        infoSkillWindowList[(int)skillText.level].SetText(String.Empty);
                        infoSkillWindowList[(int)skillText.ap].SetText(String.Empty);
                        infoSkillWindowList[(int)skillText.text].SetText(String.Empty);
                        skillWindow.SetActive(false);
                    });

                    // Clicking queues the skill if the player is not stunned and has enough AP.
                    // The AP check and cost use the owned-skill entry looked up by item.num, while
                    // the icon comes from the Skill table row matched on item.id. Example: with
                    // nowAp 5 and a cost of 3, the first pick puts the icon in
                    // battleActionAreaList[0], adds key 0, spends 3 and shows the new nowAp; a
                    // second pick goes to slot 1 with key 1.
                    skillarea.onClick.AddListener(() =>
                    {
                        AudioManager.Instance.SysSeSetUp_ForGame("system_click", 0);
                        AudioManager.Instance.PlaySysSE(0);
                        if (MapListManager.Instance.s_playerState.GetIsStunned != 1)
                        {
                            MapList.S_HaveSkillList S_HaveSkillList = MapListManager.Instance.s_haveSkillList[item.num];
                            if (MapListManager.Instance.s_playerState.GetNowAp >= S_HaveSkillList.ap)
                            {
                                Skill Skill =
                                    SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetSkill()
                                        .Find(x => x.id == item.id);
                                // The slot index and the dictionary key both come from
                                // selectSkillList.Count before Add, so they stay equal and keys
                                // grow in pick order.
                                battleActionAreaList[selectSkillList.Count].SetupComponent(icondirectoryName + Skill.icon);
                                selectSkillList.Add(selectSkillList.Count, S_HaveSkillList.num);
                                MapListManager.Instance.s_playerState.SetConsumptionNowAp(S_HaveSkillList.ap);
                                apTextList[(int)apText.currentAp].SetText(MapListManager.Instance.s_playerState.nowAp.ToString());
                                // selectFlg records that a skill is queued. The button is made
                                // non-interactive so the same slot cannot be queued again until
                                // something re-enables it.
                                selectFlg = true;
                                skillarea.SetInteractive(false);
                            }
                            else
                            {
                                // When AP is short, no state changes; only a notice saying AP is
                                // insufficient is shown.
                                DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName("APが不足しています", null,
                                    string.Empty);
                            }
                        }
                        else
                        {
                            // While stunned, no skill can be queued; the notice says skills cannot
                            // be used because of the stun.
                            DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName("スタン状態のためスキルが使用できません", null,
                                string.Empty);
                        }
                    });
                }
                else
                {
                    // A slot with no skill shows the empty-skill icon while count is within
                    // GetMaxSkillSlot and is hidden beyond it. For example, with a maximum of 4, a
                    // skill-less slot at position 4 shows the empty icon and one at position 5 is
                    // hidden.
                    if (count <= MapListManager.Instance.s_playerState.GetMaxSkillSlot)
                    {
                        skillarea.SetupComponent("icon/icon_skill_null");
                    }
                    else
                    {
                        skillarea.SetActive(false);
                    }
                }
            }

            // Item slots follow the skill pattern and count from 1, but they get only hover and
            // exit listeners; no click handler is attached here.
            int itemCount = 0;
            foreach (ImageController itemArea in itemAreaList)
            {
                G_Uigis G_Uigis = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Uigis(itemArea.name);


                DBUtility_Labyrinth.Instance.UISetupFromDB(itemArea, infodirectoryName, itemArea.name);

                itemCount += 1;
                // Three cases lead to the same placeholder rule: no items at all, a position past
                // the item count, or a null entry. Each shows the empty-item icon while itemCount
                // is within GetMaxItemSlot and hides the slot past it.
                if (MapListManager.Instance.s_haveItemList.Count != 0)
                {
                    if (MapListManager.Instance.s_haveItemList.Count >= itemCount)
                    {
                        MapList.S_HaveItemList item = MapListManager.Instance.s_haveItemList[itemCount];

                        if (item != null)
                        {
                            itemArea.SetupComponent(icondirectoryName + item.icon);
                            // The item tooltip clears the type text instead of filling it, and
                            // shows the G_Text message matched on item.textid.
                            itemArea.onEnter.AddListener(() =>
                            {
                                AudioManager.Instance.SysSeSetUp_ForGame("system_oncursor", 0);
                                AudioManager.Instance.PlaySysSE(0);
                                G_Text G_Text =
                                   SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                                       .Find(x => x.id == item.textid);
                                infoItemWindowList[(int)itemText.name].SetText(item.name);
                                infoItemWindowList[(int)itemText.type].SetText(string.Empty);
                                infoItemWindowList[(int)itemText.text].SetText(G_Text.message);
                                itemWindow.SetActive(true);
                            });
                            itemArea.onExit.AddListener(() =>
                            {
                                infoItemWindowList[(int)itemText.name].SetText(string.Empty);
                                infoItemWindowList[(int)itemText.type].SetText(string.Empty);
                                infoItemWindowList[(int)itemText.text].SetText(string.Empty);
                                itemWindow.SetActive(false);
                            });
                        }
                        else
                        {
                            if (itemCount <= MapListManager.Instance.s_playerState.GetMaxItemSlot)
                            {
                                itemArea.SetupComponent("icon/icon_item_null");
                            }
                            else
                            {
                                itemArea.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        if (itemCount <= MapListManager.Instance.s_playerState.GetMaxItemSlot)
                        {
                            itemArea.SetupComponent("icon/icon_item_null");
                        }
                        else
                        {
                            itemArea.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (itemCount <= MapListManager.Instance.s_playerState.GetMaxItemSlot)
                    {
                        itemArea.SetupComponent("icon/icon_item_null");
                    }
                    else
                    {
                        itemArea.SetActive(false);
                    }
                }
            }

            // The remaining text lists get their layout from the database. Where a list shows a
            // live value, the text is written right after that list's setup pass.
            foreach (TextMeshProUGUI textMeshProUGUI in infoSkillWindowList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            foreach (TextMeshProUGUI textMeshProUGUI in infoItemWindowList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            foreach (TextMeshProUGUI textMeshProUGUI in infoEnemyWindowList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            foreach (TextMeshProUGUI textMeshProUGUI in infoEnemyActionWindowList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            foreach (TextMeshProUGUI textMeshProUGUI in hpTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            // Player HP texts show the stored current and maximum HP.
            hpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_playerState.GetNowHp.ToString());
            hpTextList[(int)hpText.maxHp].SetText(MapListManager.Instance.s_playerState.GetMaxHp.ToString());

            foreach (TextMeshProUGUI textMeshProUGUI in enemyHpTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            foreach (TextMeshProUGUI textMeshProUGUI in battleUiTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            // The turn text shows 1 here, since the turn was reset above.
            battleUiTextList[(int)battleUi.turn].SetText(MapListManager.Instance.s_enemyData.GetBattleTurn.ToString());
            // The enemy row is matched on the battle enemy id and captured by the name and action
            // listeners below. The lookup must succeed, because dispname is read from it directly.
            Enemy enemyData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemy()
                .Find(x => x.id == MapListManager.Instance.s_enemyData.GetBattleEnemyId);
            battleUiTextList[(int)battleUi.enemyName].SetText(enemyData.dispname);

            foreach (TextMeshProUGUI textMeshProUGUI in battleEnemyActionTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            foreach (TextMeshProUGUI textMeshProUGUI in foodTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            foodTextList[(int)foodText.currentFood].SetText(MapListManager.Instance.s_playerState.GetNowFood.ToString());
            foodTextList[(int)foodText.maxFood].SetText(MapListManager.Instance.s_playerState.GetMaxFood.ToString());

            foreach (TextMeshProUGUI textMeshProUGUI in infoTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            // The play data text shows the in-game value stored under the key $count_bonus_clear.
            infoTextList[(int)infoText.playdata].SetText(SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames()["$count_bonus_clear"]);

            // Difficulty codes map 1 to EASY, 0 to NORMAL and 2 to HARD. Any other code leaves the
            // text as the database setup left it.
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

            foreach (TextMeshProUGUI textMeshProUGUI in enemyStateTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            foreach (TextMeshProUGUI textMeshProUGUI in stateTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
            }

            // Damage texts start blank, so no number appears before the first hit of this battle.
            foreach (TextMeshProUGUI textMeshProUGUI in damageTextList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(textMeshProUGUI, textMeshProUGUI.name);
                textMeshProUGUI.SetText(string.Empty);
            }
            DBUtility_Labyrinth.Instance.UISetupFromDB(battleEdamegeEffectArea, battleEdamegeEffectArea.name);
            DBUtility_Labyrinth.Instance.UISetupFromDB(battleEbuffEffectArea, battleEbuffEffectArea.name);
            DBUtility_Labyrinth.Instance.UISetupFromDB(battleFooddamegeEffectArea, battleFooddamegeEffectArea.name);
            DBUtility_Labyrinth.Instance.UISetupFromDB(battleDamegeEffectArea, battleDamegeEffectArea.name);
            DBUtility_Labyrinth.Instance.UISetupFromDB(battleBuffEffectArea, battleBuffEffectArea.name);

            // Bonus attack and defence start as +0; concatenating "+" with 0 gives "+0".
            stateTextList[(int)stateText.atk].SetText(MapListManager.Instance.s_playerState.GetAtkP.ToString());
            stateTextList[(int)stateText.bonusAtk].SetText("+" + 0);
            stateTextList[(int)stateText.def].SetText(MapListManager.Instance.s_playerState.GetDefP.ToString());
            stateTextList[(int)stateText.bonusDef].SetText("+" + 0);

            foreach (ImageController imageController in battleBgEffectAreaList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(imageController, battledirectoryName, imageController.name);
            }

            foreach (ImageController imageController in battleEnemyBgList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(imageController, battledirectoryName, imageController.name);
            }

            // Action area slots are laid out here; the skill click handler later sets their images
            // in pick order.
            foreach (ImageController imageController in battleActionAreaList)
            {
                DBUtility_Labyrinth.Instance.UISetupFromDB(imageController, battledirectoryName, imageController.name);
            }

            // The three enemy background panels take fixed sprites by position, so
            // battleEnemyBgList needs at least three entries.
            battleEnemyBgList[0].SetupComponent("battle/battle_bg_action");
            battleEnemyBgList[1].SetupComponent("battle/battle_bg_E");
            battleEnemyBgList[2].SetupComponent("battle/battle_bg_turn");
            // Each fixed element is first positioned from the database and then given its sprite
            // path, in that order for every element below.
            DBUtility_Labyrinth.Instance.UISetupFromDB(battleButtonDecision, battledirectoryName, battleButtonDecision.name);
            battleButtonDecision.SetupComponent("battle/battle_btn_decision");
            DBUtility_Labyrinth.Instance.UISetupFromDB(chaosGaugeBg, infodirectoryName, chaosGaugeBg.name);
            chaosGaugeBg.SetupComponent("info/map_chaosgauge_bg");
            DBUtility_Labyrinth.Instance.UISetupFromDB(chaosGaugeBar, infodirectoryName, chaosGaugeBar.name);
            chaosGaugeBar.SetupComponent("info/map_chaosgauge_bar");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoBg, infodirectoryName, infoBg.name);
            infoBg.SetupComponent("info/info_bg");
            DBUtility_Labyrinth.Instance.UISetupFromDB(enemyHpBer, battledirectoryName, enemyHpBer.name);

            enemyHpBer.SetupComponent("battle/battle_Ehpgauge_bar");
            DBUtility_Labyrinth.Instance.UISetupFromDB(enemyHpSlash, battledirectoryName, enemyHpSlash.name);
            enemyHpSlash.SetupComponent("battle/battle_Ehp_slash");

            DBUtility_Labyrinth.Instance.UISetupFromDB(battleBgDungeonArea, infodirectoryName, battleBgDungeonArea.name);

            DBUtility_Labyrinth.Instance.UISetupFromDB(infoHpBer, infodirectoryName, infoHpBer.name);
            infoHpBer.SetupComponent("info/info_hpgauge_bar");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoHpSlash, infodirectoryName, infoHpSlash.name);
            infoHpSlash.SetupComponent("info/info_hp_slash");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoFoodGaugeBar, infodirectoryName, infoFoodGaugeBar.name);
            infoFoodGaugeBar.SetupComponent("info/info_foodgauge_bar");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoFoodSlash, infodirectoryName, infoFoodSlash.name);
            infoFoodSlash.SetupComponent("info/info_food_slash");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoSkillWindowImage, infodirectoryName, infoSkillWindowImage.name);
            infoSkillWindowImage.SetupComponent("info/common_window_skill");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoItemWindowImage, infodirectoryName, infoItemWindowImage.name);
            infoItemWindowImage.SetupComponent("info/common_window_item");
            DBUtility_Labyrinth.Instance.UISetupFromDB(infoEnemyWindowImage, infodirectoryName, infoEnemyWindowImage.name);
            infoEnemyWindowImage.SetupComponent("info/info_window_enemy");



            DBUtility_Labyrinth.Instance.UISetupFromDB(infoEnemyActionWindowImage, infodirectoryName, infoEnemyActionWindowImage.name);
            infoEnemyActionWindowImage.SetupComponent("info/info_window_enemyaction");
            // The enemy window and the enemy action window start hidden and are shown only while
            // their hover targets are under the cursor.
            infoEnemyActionWindowImage.SetActive(false);
            infoEnemyWindowImage.SetActive(false);

            DBUtility_Labyrinth.Instance.UISetupFromDB(EnameObj, battledirectoryName, EnameObj.name);
            EnameObj.SetActive(true);
            // Hovering the enemy name shows its display name and the G_Text message for
            // enemyData.textid. Leaving hides the window and clears both texts.
            EnameObj.onEnter.AddListener(() =>
            {
                AudioManager.Instance.SysSeSetUp_ForGame("system_oncursor", 0);
                AudioManager.Instance.PlaySysSE(0);
                G_Text G_Text =
                   SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                       .Find(x => x.id == enemyData.textid);
                infoEnemyWindowImage.SetActive(true);
                infoEnemyWindowList[0].SetText(enemyData.dispname);
                infoEnemyWindowList[1].SetText(G_Text.message);
            });

            EnameObj.onExit.AddListener(() =>
            {
                infoEnemyWindowImage.SetActive(false);
                infoEnemyWindowList[0].SetText(string.Empty);
                infoEnemyWindowList[1].SetText(string.Empty);
            });

            DBUtility_Labyrinth.Instance.UISetupFromDB(Eaction1Obj, battledirectoryName, Eaction1Obj.name);
            DBUtility_Labyrinth.Instance.UISetupFromDB(Eaction2Obj, battledirectoryName, Eaction2Obj.name);

            Eaction1Obj.SetActive(true);
            Eaction2Obj.SetActive(true);



            // Eaction1Obj describes the enemy's next action and Eaction2Obj its current one. The
            // id is read at hover time and picks one of the fields action1 to action10 of the
            // enemy row; the matching EnemyAction row and its G_Text supply the name and message.
            // Example: with GetNextActionId 2 after the reset above, hovering shows the
            // EnemyAction whose id equals enemyData.action2. An id outside 1 to 10 still opens the
            // window but sets no text.
            Eaction1Obj.onEnter.AddListener(() =>
            {
                AudioManager.Instance.SysSeSetUp_ForGame("system_oncursor", 0);
                AudioManager.Instance.PlaySysSE(0);
                infoEnemyActionWindowImage.SetActive(true);
                if (MapListManager.Instance.s_enemyData.GetNextActionId == 1)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action1);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 2)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action2);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 3)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action3);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 4)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action4);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 5)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action5);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 6)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action6);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 7)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action7);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 8)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action8);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 9)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action9);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 10)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action10);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
            });

            // Leaving hides the action window and clears both texts, so a later id outside 1 to 10
            // shows blank text.
            Eaction1Obj.onExit.AddListener(() =>
            {
                infoEnemyActionWindowImage.SetActive(false);
                infoEnemyActionWindowList[0].SetText(string.Empty);
                infoEnemyActionWindowList[1].SetText(string.Empty);
            });

            // Same lookup as above, but keyed on GetEnemyActionId. That id starts at 1 after the
            // reset, so the first hover shows action1.
            Eaction2Obj.onEnter.AddListener(() =>
            {
                AudioManager.Instance.SysSeSetUp_ForGame("system_oncursor", 0);
                AudioManager.Instance.PlaySysSE(0);
                infoEnemyActionWindowImage.SetActive(true);
                if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 1)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action1);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 2)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action2);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 3)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action3);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 4)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action4);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 5)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action5);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 6)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action6);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 7)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action7);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 8)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action8);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 9)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action9);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 10)
                {
                    EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction()
                        .Find(x => x.id == enemyData.action10);
                    G_Text G_Text = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text()
                        .Find(x => x.id == enemyAction.textid);
                    infoEnemyActionWindowList[0].SetText(enemyAction.name);
                    infoEnemyActionWindowList[1].SetText(G_Text.message);
                }
            });

            Eaction2Obj.onExit.AddListener(() =>
            {
                infoEnemyActionWindowImage.SetActive(false);
                infoEnemyActionWindowList[0].SetText(string.Empty);
                infoEnemyActionWindowList[1].SetText(string.Empty);
            });

            // EnemyData runs after the enemy tooltips are wired and before the decision and cancel
            // buttons get their listeners.
            EnemyData();

            // The decision button only plays a sound on hover. Clicking starts the CommandEnd
            // coroutine on this controller, and Unity stops that coroutine if the controller's
            // object is disabled or destroyed.
            battleButtonDecision.onEnter.AddListener(() =>
            {
                AudioManager.Instance.SysSeSetUp_ForGame("system_oncursor", 0);
                AudioManager.Instance.PlaySysSE(0);
            });
            battleButtonDecision.onClick.AddListener(() =>
            {
                AudioManager.Instance.SysSeSetUp_ForGame("system_click", 0);
                AudioManager.Instance.PlaySysSE(0);
                StartCoroutine(CommandEnd());
            });
            // The cancel button gets its sprite without a database setup call. On click it plays a
            // warning sound and calls CommndCansel.
            battleButtonCansell.SetupComponent("battle/battle_btn_cancel");
            battleButtonCansell.onClick.AddListener(() =>
            {
                AudioManager.Instance.SysSeSetUp_ForGame("user_warning", 0);
                AudioManager.Instance.PlaySysSE(0);
                CommndCansel();
            });

            // The gauges are synced last, after every bar image has its sprite, from the same
            // state the texts show. Each call gets the current value and the maximum.
            HPDown(MapListManager.Instance.s_playerState.GetNowHp, MapListManager.Instance.s_playerState.GetMaxHp);
            EHPDown(MapListManager.Instance.s_enemyData.GetNowHp, MapListManager.Instance.s_enemyData.GetMaxHp);
            FoodDown(MapListManager.Instance.s_playerState.GetNowFood, MapListManager.Instance.s_playerState.GetMaxFood);
            ChaosDown(MapListManager.Instance.s_playerState.GetChaosGauge,
                MapListManager.Instance.s_playerState.GetChaosGaugeMax);
        }
    }
}

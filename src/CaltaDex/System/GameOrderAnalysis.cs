/*
 * Turns script command lines such as \maxHp("25") into changes to the game's shared state. Most
 * methods take the raw line and strip their own command prefix and every closing parenthesis. They
 * then split the rest on commas, parse the first field as an integer and hand it to a setter on
 * MapListManager.Instance or its player, date or enemy data. Other methods tear down the adventure
 * graphics and the selection menu, then request a map, battle or debug scene through the
 * SceneManager singleton. The two lost-target methods remove one matching owned entry and renumber
 * the rest from 1.
 */
namespace CaltaDex.System
{
    using Labyrinth;
    using global::System.Collections.Generic;
    using static Labyrinth.MapList;

    public class GameOrderAnalysis
    {
        public string jumpScriptFileName { get; set; }

        public string jumpScriptLabelName { get; set; }

        public bool scriptJumpFlag { get; set; }

        public bool IsWin { get; set; }

        public bool IsLose { get; set; }

        private int fadeTime;

        private int doInt;

        /// <summary>
        /// Only the first character is used, as the separator passed to Split, and every method
        /// here reads only the first field of the result.
        /// </summary>
        private const string SplitKonma = ",";

        private const string SplitHalfSpace = " ";

        private static GameOrderAnalysis gameOrderAnalysis = null;

        public GameOrderAnalysis()
        {
        }

        /// <summary>
        /// Created on the first read of Instance and reused after that; objects made with the
        /// public constructor are separate and do not share it.
        /// </summary>
        public static GameOrderAnalysis Instance
        {
            get
            {
                if (GameOrderAnalysis.gameOrderAnalysis == null)
                {
                    GameOrderAnalysis.gameOrderAnalysis = new GameOrderAnalysis();
                }

                return GameOrderAnalysis.gameOrderAnalysis;
            }
        }

        /// <summary>
        /// Clears the current graphics and the selection menu and sets isGameDisplay, but requests
        /// no scene change itself.
        /// </summary>
        public void SetCharaSelect()
        {
            GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
            GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();
            StatusManager.isGameDisplay = true;
        }

        /// <summary>
        /// For \GAMEDIFFICULTY("2"), removing the prefix and ')' leaves "2" in quotes, stripping
        /// the quotes leaves 2, and 2 is passed on. A second argument, as in \GAMEDIFFICULTY(2,5),
        /// is split off and ignored. int.Parse throws a FormatException if the remaining text is
        /// empty or not an integer. That also happens when the line lacks this exact,
        /// case-sensitive prefix, because Replace then removes nothing.
        /// </summary>
        public void SetGameDifficulty(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\GAMEDIFFICULTY(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int diffi = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_date.SetGameDiffculty(diffi);
        }

        /// <summary>
        /// Same parse as SetGameDifficulty with the \maxSkillslot( prefix; only the first argument
        /// reaches MaxSkillSlotUpdata.
        /// </summary>
        public void SkillSlot(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\maxSkillslot(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.MaxSkillSlotUpdata(value);
        }

        /// <summary>
        /// Same parse with the \maxItemslot( prefix; the first argument goes to MaxItemSlotUpdata.
        /// </summary>
        public void ItemSlot(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\maxItemslot(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.MaxItemSlotUpdata(value);
        }

        /// <summary>
        /// Removes the entry whose key equals the current count, which is the last entry when keys
        /// run contiguously from 1. With an empty list the key 0 is passed, and Dictionary.Remove
        /// simply returns false.
        /// </summary>
        public void ItemLost()
        {
            int items = MapListManager.Instance.s_haveItemList.Count;
            MapListManager.Instance.s_haveItemList.Remove(items);
        }

        /// <summary>
        /// Same as ItemLost but for owned skills: the key equal to Count is removed.
        /// </summary>
        public void SkillLost()
        {
            int skills = MapListManager.Instance.s_haveSkillList.Count;
            MapListManager.Instance.s_haveSkillList.Remove(skills);
        }

        /// <summary>
        /// The parsed number is handed to MapListManager.SetSkillSctipt, and nothing else is
        /// changed here.
        /// </summary>
        public void GetSkill(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\getSkill(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int skillNum = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.SetSkillSctipt(skillNum);
        }

        /// <summary>
        /// Parses the skill number, removes the first owned entry whose num equals it, then
        /// rebuilds the dictionary with keys 1..n. Reading s_haveSkillList[numId] throws
        /// KeyNotFoundException if any key in 1..Count is absent.
        /// </summary>
        public void LostTargetSkill(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\lostTargetSkill(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int removeskillNum = int.Parse(splitData[0].Replace("\"", string.Empty));
            Dictionary<int, S_HaveSkillList> haveStatus = MapListManager.Instance.s_haveSkillList;
            int skills = MapListManager.Instance.s_haveSkillList.Count;
            bool removed = false;
            bool removedThis = false;
            bool oneRemoved = false;
            int keptCount = 0;
            Dictionary<int, S_HaveSkillList> kept = new Dictionary<int, S_HaveSkillList>();
            // This walks keys 1..Count, so it expects the owned-skill keys to be contiguous and to
            // start at 1. oneRemoved limits the match to the first hit; later entries with the
            // same num are kept.
            for (int i = 0; i < skills; i++)
            {
                int numId = i + 1;
                removedThis = false;
                if (MapListManager.Instance.s_haveSkillList[numId].num == removeskillNum && !oneRemoved)
                {
                    MapListManager.Instance.s_haveSkillList.Remove(numId);
                    removed = true;
                    removedThis = true;
                    oneRemoved = true;
                }
                if (!removedThis)
                {
                    // Entries that are not removed are copied in their original order under new
                    // keys. For example, keys 1, 2 and 3 with a match at 2 give kept {1: old 1,
                    // 2: old 3}.
                    keptCount++;
                    kept.Add(keptCount, MapListManager.Instance.s_haveSkillList[numId]);
                }
            }
            if (removed)
            {
                // A miss leaves the list untouched, since the rebuild happens only when something
                // matched. On a match, each kept entry is recreated from the database skill whose
                // id equals the kept entry's id and numbered by its new key, rather than being
                // reused as is.
                MapListManager.Instance.s_haveSkillList.Clear();
                for (int i = 0; i < kept.Count; i++)
                {
                    int numId = i + 1;
                    var getSData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetSkill().Find(x => x.id == kept[numId].id);
                    S_HaveSkillList subAddSkill = new S_HaveSkillList();
                    subAddSkill.SetS_Skill(getSData, numId);
                    MapListManager.Instance.s_haveSkillList.Add(numId, subAddSkill);
                }
            }
        }

        /// <summary>
        /// Same algorithm as LostTargetSkill applied to owned items. For example, items with num 4,
        /// 7 and 4 at keys 1-3 and \lostTargetItem(4) leave {1: num 7, 2: num 4}. Only the entry at
        /// key 1 is dropped, because oneRemoved stops further matches.
        /// </summary>
        public void LostTargetItem(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\lostTargetItem(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int removeItemNum = int.Parse(splitData[0].Replace("\"", string.Empty));
            Dictionary<int, S_HaveItemList> haveStatus = MapListManager.Instance.s_haveItemList;
            int items = MapListManager.Instance.s_haveItemList.Count;
            bool removed = false;
            bool removedThis = false;
            bool oneRemoved = false;
            int keptCount = 0;
            Dictionary<int, S_HaveItemList> kept = new Dictionary<int, S_HaveItemList>();
            // Keys are read as 1..Count, so the owned items must be keyed contiguously from 1 or
            // the lookup below throws.
            for (int i = 0; i < items; i++)
            {
                int numId = i + 1;
                removedThis = false;
                if (MapListManager.Instance.s_haveItemList[numId].num == removeItemNum && !oneRemoved)
                {
                    MapListManager.Instance.s_haveItemList.Remove(numId);
                    removed = true;
                    removedThis = true;
                    oneRemoved = true;
                }
                if (!removedThis)
                {
                    keptCount++;
                    kept.Add(keptCount, MapListManager.Instance.s_haveItemList[numId]);
                }
            }
            // The list is rebuilt from kept only when an item matched.
            if (removed)
            {
                MapListManager.Instance.s_haveItemList.Clear();
                for (int i = 0; i < kept.Count; i++)
                {
                    int numId = i + 1;
                    // Each kept entry is replaced by a fresh object built from the database item
                    // with the same id, keyed and numbered by its new position.
                    var getIData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetItem().Find(x => x.id == kept[numId].id);
                    S_HaveItemList subAddItem = new S_HaveItemList();
                    subAddItem.SetS_Item(getIData, numId);
                    MapListManager.Instance.s_haveItemList.Add(numId, subAddItem);
                }
            }
        }

        /// <summary>
        /// The parsed number is passed to SetItemSctipt before the special case for item 17 is
        /// checked.
        /// </summary>
        public void GetItem(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\getItem(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int itemNum = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.SetItemSctipt(itemNum);
            // Item 17 also sets the in-game variable $have_item17 to "1". This happens only if
            // GlobalManager already holds that variable; no new variable is created here.
            if (itemNum == 17)
            {
                Dictionary<string, string> global = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();
                if (global.ContainsKey("$have_item17"))
                {
                    SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame("$have_item17", "1");
                }
            }
        }

        /// <summary>
        /// The stat commands from here on share the SetGameDifficulty parse and differ only in
        /// prefix and in which player-state setter receives the first argument. Whether a value is
        /// added or assigned is decided by that setter.
        /// </summary>
        public void MaxHp(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\maxHp(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetMaxHpUpdate(value);
        }

        /// <summary>
        /// The \currentHp( argument goes to SetNowHpUpdate.
        /// </summary>
        public void CurrentHp(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\currentHp(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetNowHpUpdate(value);
        }

        public void MaxAp(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\maxAp(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetMaxApUpdate(value);
        }

        /// <summary>
        /// The \startAp( argument goes to SetStartApPuls.
        /// </summary>
        public void StartAp(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\startAp(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetStartApPuls(value);
        }

        /// <summary>
        /// The \earnperturnAp( argument goes to SetscriptearnperturnAp.
        /// </summary>
        public void EarnperturnAp(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\earnperturnAp(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetscriptearnperturnAp(value);
        }

        public void CurrentAp(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\currentAp(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetNowApUpdate(value);
        }

        /// <summary>
        /// The \maxFood( argument goes to SetMaxFoodUpdate, and CurrentFood below feeds
        /// SetNowFoodUpdate the same way.
        /// </summary>
        public void MaxFood(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\maxFood(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetMaxFoodUpdate(value);
        }

        public void CurrentFood(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\currentFood(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetNowFoodUpdate(value);
        }

        /// <summary>
        /// Applies the chaos value to the gauge, then switches to a fixed scenario when the gauge
        /// has reached its maximum.
        /// </summary>
        public void ChaosGauge(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\chaosGauge(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            // The value is applied only when GetAntiChaos is not 1.
            if (MapListManager.Instance.s_playerState.GetAntiChaos != 1)
            {
                MapListManager.Instance.s_playerState.SetChaosGaugeUpData(value);
            }

            // This test runs even when the update above was skipped, so a gauge already at or
            // above GetChaosGaugeMax still triggers it. isSceneFromGame is set and the scenario
            // file is loaded before the adventure scene is requested with a black fade.
            if (MapListManager.Instance.s_playerState.GetChaosGauge >= MapListManager.Instance.s_playerState.GetChaosGaugeMax)
            {
                StatusManager.isSceneFromGame = true;
                GameManager.Instance.AdvSystemCore.LoadScenarioFile("２１バッドルート＿チェック.snr", string.Empty, string.Empty, -1, false);
                SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.SetScene(new CaltaDex.AdvSystem.AdventureSceneController(), CaltaDex.AdvSystem.SceneManager.FadeType.Black);
            }
        }

        /// <summary>
        /// Atk, Def, Cri and Avo use the same parse and forward the first argument to the matching
        /// player-state setter.
        /// </summary>
        public void Atk(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\atk(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetAtkUpdate(value);
        }

        public void Def(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\def(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetDefUpdate(value);
        }

        public void Cri(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\cri(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetCriUpdate(value);
        }

        public void Avo(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\avo(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int value = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_playerState.SetAvoUpdate(value);
        }

        public void SetClearChara()
        {
        }

        /// <summary>
        /// Leaves the adventure script for the map scene, or for the debug screen when a debug
        /// script jump is active.
        /// </summary>
        public void SetMap()
        {
            // In debug mode with isDebugScriptJump set, the script position is reset to 0 and the
            // face panel is removed. The debug screen is then shown instead of the map.
            if (StatusManager.gameMode == StatusManager.GameMode.Debug && StatusManager.isDebugScriptJump)
            {
                GameManager.Instance.AdvSystemCore.ScriptParser.nowCurrentNum = 00;
                CaltaDex.UI.AdventureController.GetMessageWindow().FacePanelRemove();
                SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.SetScene(new CaltaDex.AdvSystem.DebugScreenSceneController(), CaltaDex.AdvSystem.SceneManager.FadeType.Black);
            }
            else
            {
                // Graphics and the selection menu are torn down before the map scene is requested,
                // and isGameDisplay is set last.
                GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
                GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();
                SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.SetScene(new MapSceneController(), CaltaDex.AdvSystem.SceneManager.FadeType.Black);
                StatusManager.isGameDisplay = true;
            }
        }

        /// <summary>
        /// The debug branch never parses nowLine, so no enemy set is stored on that path.
        /// </summary>
        public void SetBattle(string nowLine)
        {
            if (StatusManager.gameMode == StatusManager.GameMode.Debug && StatusManager.isDebugScriptJump)
            {
                GameManager.Instance.AdvSystemCore.ScriptParser.nowCurrentNum = 00;
                CaltaDex.UI.AdventureController.GetMessageWindow().FacePanelRemove();
                SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.SetScene(new CaltaDex.AdvSystem.DebugScreenSceneController(), CaltaDex.AdvSystem.SceneManager.FadeType.Black);
            }
            else
            {
                GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
                GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();
                // Same parse as the other commands with the \BATTLE( prefix; the first argument is
                // the enemy set id.
                string removeOrder = nowLine.Replace("\\BATTLE(", string.Empty);
                removeOrder = removeOrder.Replace(")", string.Empty);
                string[] splitData = removeOrder.Split(SplitKonma[0]);
                int enemySet = int.Parse(splitData[0].Replace("\"", string.Empty));
                // The enemy set id is stored before the battle scene is requested.
                MapListManager.Instance.s_enemyData.SetBattleEnemyId(enemySet);
                SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.SetScene(new BattleSceneController(), CaltaDex.AdvSystem.SceneManager.FadeType.Black);
                StatusManager.isGameDisplay = true;
            }
        }

        /// <summary>
        /// Parses the floor number from \FLOORSET( and stores it as the current floor.
        /// </summary>
        public void SetFloor(string nowLine)
        {
            string removeOrder = nowLine.Replace("\\FLOORSET(", string.Empty);
            removeOrder = removeOrder.Replace(")", string.Empty);
            string[] splitData = removeOrder.Split(SplitKonma[0]);
            int floornum = int.Parse(splitData[0].Replace("\"", string.Empty));
            MapListManager.Instance.s_date.SetNowFloorId(floornum);
            // SetD_VariableValue is called only after the new floor id has been stored.
            MapListManager.Instance.SetD_VariableValue();
        }

        public void SetStatus_Win(string nowLine)
        {
        }

        public void SetAdd_Win(string nowLine)
        {
        }
    }
}

/*
 * Drives the title screen: it lays out the title images and buttons from UI records, keeps the
 * title music playing, and moves to the chosen scene when a button is pressed. Initialize must run
 * first, because it fills the image and button arrays that Setup and SetEventButton index by enum
 * position, and it then wires each button's click and hover handlers. Clicks go through SceneJump,
 * which either replaces the scene (new game, continue, extra) or adds a scene on top (load,
 * config, galleries). UpdateScene restarts the title music unless sceneChangeFlag shows that a
 * scene change has begun. LoadContinue restores the most recently written save, or starts a new
 * game when none can be parsed.
 */
namespace CaltaDex.UI
{
    using CaltaDex.AdvSystem;
    using Labyrinth;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using UnityEngine;
    using SceneManager = CaltaDex.AdvSystem.SceneManager;

    /// <summary>
    /// タイトル制御クラス
    /// </summary>
    public class TitleController : UIBaseObjectController
    {
        #region Search

        /// <summary>
        /// Filled in Initialize in the same order as ImageType, so casting an ImageType to int
        /// gives the index of its controller.
        /// </summary>
        private List<ImageController> titleImage;

        /// <summary>
        /// Every ButtonController under this object, in hierarchy order; index i is treated as
        /// ButtonType i and as entry i of the UI key array in SetEventButton.
        /// </summary>
        private ButtonController[] titleButton;

        #endregion Search

        /// <summary>
        /// 画像タイプ
        /// </summary>
        private enum ImageType
        {
            /// <summary>
            /// Each value is an index into titleImage, so the order must match the order of the Add
            /// calls in Initialize.
            /// </summary>
            BackGround = 0,
            Logo,
            Ruler,
            title_main_image3,
            title_main_image4,
            title_main_image5,
            title_main_image6,
            title_main_image7,
            title_main_image8,
            title_main_image9,
            title_main_image10,
            /// <summary>
            /// Count sentinel (11); it is not an image slot.
            /// </summary>
            MaxImageType
        }

        /// <summary>
        /// ボタンタイプ
        /// </summary>
        private enum ButtonType
        {
            /// <summary>
            /// Values are indices into titleButton and into the UI key array, so they must follow
            /// the child order of the buttons in the hierarchy.
            /// </summary>
            NewGame = 0,
            GameStart,
            Load,
            Extra,
            Config,
            Exit,
            Visual,
            Event,
            Music,
            /// <summary>
            /// Count sentinel (9), equal to the number of UI keys wired in SetEventButton.
            /// </summary>
            MaxButtonType
        }

        /// <summary>
        /// リソースのディレクトリパス
        /// </summary>
        private const string LastDirectryName = "title/";


        /// <summary>
        /// シーン切り替えフラグ
        /// </summary>
        private bool sceneChangeFlag = false;

        /// <summary>
        /// 更新
        /// </summary>
        public void UpdateScene()
        {
            // シーンメニューフラグをリセット
            if (StatusManager.isSceneEventPanelNumber != -1)
            {
                // Both flags are cleared together, but only when a panel number is still set, so a
                // value of -1 means nothing is pending.
                StatusManager.isSceneFromTitle = false;
                StatusManager.isSceneEventPanelNumber = -1;
            }

            // 通常BGM展開中セーブ再生
            if (!SingletonMonoBehaviour<AudioManager>.Instance.ChangeTitleBGMFlag)
            {
                // Title music is not the current track: stop the current track, load the title
                // track and loop it.
                SingletonMonoBehaviour<AudioManager>.Instance.StopBGM(0);

                SingletonMonoBehaviour<AudioManager>.Instance.TitleSetUp();
                SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
            }
            // タイトルBGM再生 (途中停止含む)
            else if (!SingletonMonoBehaviour<AudioManager>.Instance.PlayFlag && !sceneChangeFlag)
            {
                // Title track is loaded but not playing, for example after it was stopped partway.
                // It is restarted only if no scene change is under way.
                SingletonMonoBehaviour<AudioManager>.Instance.TitleSetUp();
                SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
            }

            // The keys below work only in Debug game mode.
            if (StatusManager.gameMode == StatusManager.GameMode.Debug)
            {
                // デバッグ画面起動
                if (Input.GetKeyDown(KeyCode.LeftShift))
                {
                    // Music is stopped before the debug screen is added on top of the title.
                    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM(0);
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new DebugScreenSceneController());
                }

                // Builds a fixed player, floor, enemy and item setup and goes straight into
                // battle. ClearGameList runs first so that no state from an earlier run remains.
                if (Input.GetKeyDown(KeyCode.C))
                {
                    // ゲームリストクリア
                    ClearGameList();

                    // 冒険開始プレイヤーステータスを登録
                    MapListManager.Instance.s_playerState.DebugPlayerState(123, 100, 10, 2, 16, 0, 5);
                    // 現在の開始階層を登録
                    MapListManager.Instance.s_date.SetNowFloorId(1);
                    // 戦闘開始エネミーデータを登録
                    MapListManager.Instance.s_enemyData.SetBattleEnemyId(90);
                    
                    // Loop index 0..5 gives item ids 1..6, and each one found in the game database
                    // is added to the held items.
                    for (int i = 0; i < 6; i++)
                    {
                        int itemId = i + 1;

                        // List.Find returns null when no item has the id; that result is passed on
                        // as is.
                        Item item = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetItem().Find(x => (x.id == itemId));
                        // アイテムリストにアイテムを登録
                        MapListManager.Instance.SetHaveItem(item);
                    }

                    // ボーナスポイント取得
                    SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame("$count_bonus_clear", "2");

                    // デバッグ用　スキル登録
                    Skill skill1 = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetSkill().Find(x => (x.id == 71));
                    // These skills are added after the starting skill that ClearGameList grants.
                    Skill skill2 = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetSkill().Find(x => (x.id == 51));
                    MapListManager.Instance.SetSkill(skill1);
                    MapListManager.Instance.SetSkill(skill2);

                    // The battle scene replaces the title with a black fade.
                    SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new BattleSceneController(), SceneManager.FadeType.Black);
                }

                // Builds a fixed mid-game setup and opens the map scene directly.
                if (Input.GetKeyDown(KeyCode.Z))
                {
                    // evList is filled here but is not read later in this block.
                    List<CharaEvent> evList = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetCharaEvent().FindAll(x => (x.charaId == 5));

                    // ゲームリストクリア
                    ClearGameList();

                    // 冒険開始プレイヤーステータスを登録
                    MapListManager.Instance.s_playerState.DebugPlayerState(123, 110, 18, 2, 30, 15, 6);
                    // Set after DebugPlayerState, so a later player-state reset would overwrite
                    // it.
                    MapListManager.Instance.s_playerState.SetChaosGaugeUpData(29);
                    // 現在の開始階層を登録
                    MapListManager.Instance.s_date.SetNowFloorId(8);

                    Item item1 = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetItem().Find(x => (x.id == 1));
                    Item item2 = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetItem().Find(x => (x.id == 2));
                    Item item3 = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetItem().Find(x => (x.id == 4));

                    // アイテムリストにアイテムを登録
                    MapListManager.Instance.SetHaveItem(item1);
                    MapListManager.Instance.SetHaveItem(item2);
                    MapListManager.Instance.SetHaveItem(item3);

                    // Runs after the floor and items are set, the same call that ClearGameList
                    // makes at its end.
                    MapListManager.Instance.SetD_VariableValue();
                    
                    // 選択難易度を設定
                    MapListManager.Instance.s_date.SetGameDiffculty(2);
                    
                    // デバッグ用　スキル登録
                    Skill skill1 = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetSkill().Find(x => (x.id == 86));
                    // These skills are added after the starting skill that ClearGameList grants.
                    Skill skill2 = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetSkill().Find(x => (x.id == 21));
                    MapListManager.Instance.SetSkill(skill1);
                    MapListManager.Instance.SetSkill(skill2);

                    // 最大スキルスロット数を設定
                    MapListManager.Instance.s_playerState.SetMaxSkillSlot(3);
                    
                    // The map scene replaces the title with a black fade.
                    SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new MapSceneController(), SceneManager.FadeType.Black);
                }
            }
            
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // The main camera is turned on before any title objects are set up.
            GameManager.Instance.AdvSystemCore.SetMainCameraActive(true);

            // A new list on each call, so a second Initialize does not add to an old one.
            this.titleImage = new List<ImageController>();

            // Add order must match ImageType, since Setup reads entries by (int)ImageType.
            this.titleImage.Add(transform.Find("ImageObject/BackGround").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/Logo").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/Ruler").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/title_main_image3").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/title_main_image4").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/title_main_image5").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/title_main_image6").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/title_main_image7").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/title_main_image8").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/title_main_image9").GetComponent<ImageController>());
            this.titleImage.Add(transform.Find("ImageObject/title_main_image10").GetComponent<ImageController>());

            // Buttons are looked up only once; if Initialize runs again, it keeps the array found
            // the first time.
            if(titleButton == null)
            {
                // Child order decides which button becomes which ButtonType.
                this.titleButton = gameObject.GetComponentsInChildren<ButtonController>(); // 画面上の全ボタン
            }

            // Setup has to come after the image list is built, because it indexes titleImage.
            Setup();
            // Handlers are added on every call, so calling SetEventButton twice on the same
            // buttons would register each handler twice.
            SetEventButton();

            // A quick-load flag left over is cleared once the title is shown.
            if (StatusManager.isSceneFromQuickLoad) { StatusManager.isSceneFromQuickLoad = false; }

            // リプレイフラグリセット
            if(GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode())
            {
                // Replay mode is turned off whenever the title is initialized.
                GameManager.Instance.WrapperManager.ReplayModeWrapper.SetReplayMode(false);
            }

            // Called as the last step of Initialize.
            SingletonMonoBehaviour<GlobalManager>.Instance.ReadSavePermansFile();
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public void Setup()
        {
            // Each image takes its module name, position and visibility from the UI record with
            // the same key. Logo and Ruler read "title_main_image1" and "title_main_image2".
            DataBaseHolder _sys = SingletonMonoBehaviour<DataBaseHolder>.Instance;
            // The resource path is "title/" plus the record's module name.
            titleImage[(int)ImageType.BackGround].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_bg").uigismodulename);
            titleImage[(int)ImageType.BackGround].SetPosition(_sys.GetUigis("title_main_bg").uigisdispX, _sys.GetUigis("title_main_bg").uigisdispY);
            // Visibility is read from data, so a record can hide an image without any code change.
            titleImage[(int)ImageType.BackGround].gameObject.SetActive(_sys.GetUigis("title_main_bg").uigisvisible);

            titleImage[(int)ImageType.Logo].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image1").uigismodulename);
            titleImage[(int)ImageType.Logo].SetPosition(_sys.GetUigis("title_main_image1").uigisdispX, _sys.GetUigis("title_main_image1").uigisdispY);
            titleImage[(int)ImageType.Logo].gameObject.SetActive(_sys.GetUigis("title_main_image1").uigisvisible);

            titleImage[(int)ImageType.Ruler].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image2").uigismodulename);
            titleImage[(int)ImageType.Ruler].SetPosition(_sys.GetUigis("title_main_image2").uigisdispX, _sys.GetUigis("title_main_image2").uigisdispY);
            titleImage[(int)ImageType.Ruler].gameObject.SetActive(_sys.GetUigis("title_main_image2").uigisvisible);

            titleImage[(int)ImageType.title_main_image3].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image3").uigismodulename);
            titleImage[(int)ImageType.title_main_image3].SetPosition(_sys.GetUigis("title_main_image3").uigisdispX, _sys.GetUigis("title_main_image3").uigisdispY);
            titleImage[(int)ImageType.title_main_image3].gameObject.SetActive(_sys.GetUigis("title_main_image3").uigisvisible);

            titleImage[(int)ImageType.title_main_image4].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image4").uigismodulename);
            titleImage[(int)ImageType.title_main_image4].SetPosition(_sys.GetUigis("title_main_image4").uigisdispX, _sys.GetUigis("title_main_image4").uigisdispY);
            titleImage[(int)ImageType.title_main_image4].gameObject.SetActive(_sys.GetUigis("title_main_image4").uigisvisible);

            titleImage[(int)ImageType.title_main_image5].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image5").uigismodulename);
            titleImage[(int)ImageType.title_main_image5].SetPosition(_sys.GetUigis("title_main_image5").uigisdispX, _sys.GetUigis("title_main_image5").uigisdispY);
            titleImage[(int)ImageType.title_main_image5].gameObject.SetActive(_sys.GetUigis("title_main_image5").uigisvisible);

            titleImage[(int)ImageType.title_main_image6].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image6").uigismodulename);
            titleImage[(int)ImageType.title_main_image6].SetPosition(_sys.GetUigis("title_main_image6").uigisdispX, _sys.GetUigis("title_main_image6").uigisdispY);
            titleImage[(int)ImageType.title_main_image6].gameObject.SetActive(_sys.GetUigis("title_main_image6").uigisvisible);

            titleImage[(int)ImageType.title_main_image7].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image7").uigismodulename);
            titleImage[(int)ImageType.title_main_image7].SetPosition(_sys.GetUigis("title_main_image7").uigisdispX, _sys.GetUigis("title_main_image7").uigisdispY);
            titleImage[(int)ImageType.title_main_image7].gameObject.SetActive(_sys.GetUigis("title_main_image7").uigisvisible);

            titleImage[(int)ImageType.title_main_image8].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image8").uigismodulename);
            titleImage[(int)ImageType.title_main_image8].SetPosition(_sys.GetUigis("title_main_image8").uigisdispX, _sys.GetUigis("title_main_image8").uigisdispY);
            titleImage[(int)ImageType.title_main_image8].gameObject.SetActive(_sys.GetUigis("title_main_image8").uigisvisible);

            titleImage[(int)ImageType.title_main_image9].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image9").uigismodulename);
            titleImage[(int)ImageType.title_main_image9].SetPosition(_sys.GetUigis("title_main_image9").uigisdispX, _sys.GetUigis("title_main_image9").uigisdispY);
            titleImage[(int)ImageType.title_main_image9].gameObject.SetActive(_sys.GetUigis("title_main_image9").uigisvisible);

            titleImage[(int)ImageType.title_main_image10].SetupComponent(LastDirectryName + _sys.GetUigis("title_main_image10").uigismodulename);
            titleImage[(int)ImageType.title_main_image10].SetPosition(_sys.GetUigis("title_main_image10").uigisdispX, _sys.GetUigis("title_main_image10").uigisdispY);
            titleImage[(int)ImageType.title_main_image10].gameObject.SetActive(_sys.GetUigis("title_main_image10").uigisvisible);

            // Music setup comes after the images are placed.
            SetupTitleBgm();

            // シーンタイトルからの読み込みフラグを設定(t)
            StatusManager.isSceneFromTitle = true;

            // A leftover load flag is cleared once the title is reached.
            if (StatusManager.isSceneFromLoad)
            {
                StatusManager.isSceneFromLoad = false;
            }
        }

        /// <summary>
        /// ボタンイベント登録
        /// </summary>
        public void SetEventButton()
        {
            // UI record keys in ButtonType order: entry i gives both the image and the sounds for
            // titleButton[i]. Entry 0 belongs to NewGame and entry 1 to GameStart.
            string[] buttonUigisStr = new string[]
            {
                "title_btn_start",
                "title_btn_restart",
                "title_btn_load",
                "title_btn_extra",
                "title_btn_config",
                "title_btn_exit",
                "title_btn_visual",
                "title_btn_event",
                "title_btn_music"
            };

            // num is a fresh copy on each pass, so every lambda keeps its own index; capturing i
            // directly would make every handler see the value it has after the loop ends.
            for (int i = 0; i < titleButton.Length; i++)
            {
                int num = i;
                // onUp is the click path, which plays the click sound and changes scene.
                titleButton[num].onUp.AddListener(() => ButtonClick((ButtonType)num, buttonUigisStr[num]));
                // onEnter plays the hover cursor sound for that button.
                titleButton[num].onEnter.AddListener(() => ButtonSelect(buttonUigisStr[num]));
            }

            // This loop runs over the nine keys, so titleButton needs at least nine entries.
            DataBaseHolder _sys = SingletonMonoBehaviour<DataBaseHolder>.Instance;
            for (int i = 0; i < buttonUigisStr.Length; i++)
            {
                SetupButtonImage(titleButton[i], _sys.GetUigis(buttonUigisStr[i]));
            }

            // Logs the name of the object at GameStart's index, a quick way to check that the
            // hierarchy order matches ButtonType.
            Debug.Log(titleButton[(int)ButtonType.GameStart].name);
        }


        /// <summary>
        /// ゲームリストクリア（インスペクタでは確認できない）
        /// </summary>
        public void ClearGameList()
        {
            // 【SAV】すべてのローカル変数を初期化
            SingletonMonoBehaviour<GlobalManager>.Instance.ClearAllVariable();

            // リストに登録された情報をリセット
            MapListManager.Instance.s_date.Init();
            // Each per-run list is reset, so that no state from an earlier run remains.
            MapListManager.Instance.s_playerState.Init();
            // Held skills, items, room events and cleared character events are emptied.
            MapListManager.Instance.s_haveSkillList.Clear();
            MapListManager.Instance.s_haveItemList.Clear();
            MapListManager.Instance.s_roomEventList.Clear();
            MapListManager.Instance.s_clearCharaEvent.Clear();
            // The floor room list may not exist yet, so it is cleared only when it is not null.
            if (MapListManager.Instance.s_floorRoomList != null)
            {
                MapListManager.Instance.s_floorRoomList.Clear();
            }
            // Called after the lists are emptied.
            MapListManager.Instance.SetD_VariableValue();

            // Every cleared run starts holding skill id 1, with three skill slots and three item
            // slots.
            Skill skill = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetSkill().Find(x => (x.id == 1));
            MapListManager.Instance.SetSkill(skill);
            MapListManager.Instance.s_playerState.SetMaxSkillSlot(3);
            MapListManager.Instance.s_playerState.SetMaxItemSlot(3);
        }



        #region Event関数

        /// <summary>
        /// ボタン選択EVENT
        /// </summary>
        /// <param name="buttonUigisStr"></param>
        private void ButtonSelect(string buttonUigisStr = "")
        {
            // Reads the cursor sound file name from the button's UI record and plays it as a
            // system sound.
            UiDataSourse uigdata = SingletonMonoBehaviour<DataBaseHolder>.Instance.GetUigis(buttonUigisStr);
            
            // The sound is loaded first and then played; PlaySysSE plays whatever TestSysSeSetUp
            // last loaded.
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigdata.uigissndcursorfilename);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
        }

        /// <summary>
        /// ボタンクリックEVENT
        /// </summary>
        /// <param name="type"></param>
        /// <param name="buttonUigisStr"></param>
        private void ButtonClick(ButtonType type, string buttonUigisStr = "")
        {
            // Hands on to SceneJump with the button type and its UI key.
            SceneJump(type, buttonUigisStr);
        }



        /// <summary>
        /// シーン移行
        /// </summary>
        /// <param name="type"></param>
        /// <param name="buttonUigisStr"></param>
        private void SceneJump(ButtonType type, string buttonUigisStr)
        {
            // The click sound comes from the same UI record that placed the button.
            UiDataSourse uigdata = SingletonMonoBehaviour<DataBaseHolder>.Instance.GetUigis(buttonUigisStr);

            // Played before the switch, so every button, Exit included, makes its click sound.
            PlaySe(uigdata);

            // GameStart, NewGame and Extra stop the music and set sceneChangeFlag before replacing
            // the title. Load, Config and the three gallery buttons add a scene and leave the
            // music as it is.
            switch (type)
            {
                // Continue: the music is stopped first, then LoadContinue chooses the scene from
                // the newest save.
                case ButtonType.GameStart:
                    sceneChangeFlag = true;
                    // LoopFlag is cleared before StopBGM.
                    SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = false;
                    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM(0);
                    
                    StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal;
                    LoadContinue();
                    break;

                // New game: all run state is reset by ClearGameList before the opening scenario
                // file is loaded.
                case ButtonType.NewGame:
                    sceneChangeFlag = true;
                    SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = false;
                    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM(0);

                    StatusManager.isShowMessageWindow = true;
                    StatusManager.isSceneFromTitle = true;
                    StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal;
                    ClearGameList();
                    // The scenario is loaded before the adventure scene is set.
                    GameManager.Instance.AdvSystemCore.LoadScenarioFile("start.snr", string.Empty);
                    SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
                    break;

                // Opens the save/load scene on its Load tab, added on top of the title.
                case ButtonType.Load:
                    StatusManager.isSceneFromTitle = true;
                    SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Load;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new SaveLoadSceneController());
                    break;

                // Extra: the label is resolved to a scenario path and only its file name is kept.
                case ButtonType.Extra:

                    string label = "エクストラ";
                    string scenarioStart = string.Empty;

                    // The file name comes from GlobalManager by label lookup.
                    string fileName = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);

                    // Path.GetFileName drops the directory part, for example "dir/sub/file.snr"
                    // gives "file.snr".
                    scenarioStart = Path.GetFileName(fileName);

                    // Same music stop and flags as a new game, but ClearGameList is not called
                    // here.
                    sceneChangeFlag = true;
                    SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = false;
                    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM(0);
                    StatusManager.isShowMessageWindow = true;
                    StatusManager.isSceneFromTitle = true;
                    StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal;
                    
                    GameManager.Instance.AdvSystemCore.LoadScenarioFile(scenarioStart, string.Empty);
                    SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);

                    break;

                // Config is added on top of the title and clears isSceneFromTitle.
                case ButtonType.Config:
                    StatusManager.isSceneFromTitle = false;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new ConfigSceneController());
                    break;

                // The exit check goes to SystemCore; this method does nothing more here.
                case ButtonType.Exit:
                    GameManager.Instance.SystemCore.Check_Exit();
                    break;

                // Visual, Event and Music all add the same gallery controller and tell it apart
                // only by the SceneType tab set just before.
                case ButtonType.Visual:
                    StatusManager.isSceneFromTitle = false;
                    // Only Visual also sets the CG gallery state to Main.
                    StatusManager.cgGalleryState = StatusManager.CGGalleryState.Main;
                    SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Visual;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new CGSceneMusicGallerySceneController());
                    break;

                case ButtonType.Event:
                    StatusManager.isSceneFromTitle = false;
                    SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Event;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new CGSceneMusicGallerySceneController());
                    break;

                case ButtonType.Music:
                    StatusManager.isSceneFromTitle = false;
                    SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Music;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new CGSceneMusicGallerySceneController());
                    break;
            }
        }

        #endregion Event関数


        #region ゲーム開始後処理関数

        /// <summary>
        /// つづきから読み込み
        /// </summary>
        private void LoadContinue()
        {
            // Both panel types start as NormalSave and nothing later gives them another value, so
            // SetSaveType always receives "NormalSave".
            FilePanelController.FilePanelType _filePanelType;
            FilePanelController.FilePanelType _lastFilePanelType;

            _filePanelType = FilePanelController.FilePanelType.NormalSave;
            _lastFilePanelType = FilePanelController.FilePanelType.NormalSave;

            // Lists every .dat file in the save folder; only those whose file name starts with
            // "Save" are considered.
            var filePath = Directory.GetFiles(CaltaDex.System.SaveUtility.SaveDataPath, "*.dat");
            int fileNumber = 0;

            string lastFilePath = string.Empty;
            string pattern_0 = "/";
            string pattern_1 = @"\";
            // Starting at DateTime.MinValue means any real file is newer. The comparison is
            // strict, so when two files have the same write time, the one found first is kept.
            DateTime lastFileDateTime = DateTime.MinValue;

            foreach (var path in filePath)
            {
                // The file name is what follows the last "/" or "\".
                var splitPath = path.Split(pattern_0[0], pattern_1[0]);
                string nameFile = splitPath[splitPath.Length - 1];
                // Quick and auto saves, and any other .dat files, are skipped because their names
                // do not start with "Save".
                if (!nameFile.StartsWith("Save"))
                {
                    continue;
                }

                // The newest file is chosen by last write time, not by its slot number.
                FileInfo fileInfo = new FileInfo(path);
                if (fileInfo.LastWriteTime > lastFileDateTime)
                {
                    lastFileDateTime = fileInfo.LastWriteTime;
                    lastFilePath = path;
                }
            }

            
            // Splits on "/" and then on "\" so both separator styles work. Example:
            // "C:\data\Save001.dat" gives "C:\data\Save001" after the .dat is removed, then
            // "Save001" after the "\" split, then "001".
            var splitFilePath = lastFilePath.Split(pattern_0[0]);
            // With no save file found, lastFilePath is empty and fileIndex stays empty, so
            // TryParse fails and a new game starts.
            var fileIndex = splitFilePath[splitFilePath.Length - 1].Replace(".dat", string.Empty);
            var split = fileIndex.Split(pattern_1[0]);
            if (split[split.Length - 1].StartsWith("Save"))
            {
                // Takes the three characters after "Save", so slot numbers are expected to be
                // three digits; "001" parses to 1.
                fileIndex = split[split.Length - 1].Substring("Save".Length, 3);
                _lastFilePanelType = _filePanelType;

            }

            string _type = string.Empty;

            // Maps the panel type name to the file prefix used to rebuild the save file name.
            SetSaveType(_lastFilePanelType.ToString(), out _type);

            // A parsed number means a save file was found. Otherwise the else branch starts a new
            // game, as NewGame does.
            if (int.TryParse(fileIndex, out fileNumber))
            {
                PackSaveData _lastSaveData = null;

                // The file name is rebuilt from the prefix and the parsed number; the path from
                // the directory scan is not reused.
                string fileName = CaltaDex.System.SaveUtility.RenameSaveFileName(_type, fileNumber.ToString());
                DataEncrypt _dataEncrypt = new DataEncrypt();
                // ReadAndDecript returns false when the file cannot be read, and then nothing is
                // restored.
                if (_dataEncrypt.ReadAndDecript(fileName, out _lastSaveData))
                {
                    // Variables, command state and map lists are all restored before the target
                    // scene is chosen.
                    SingletonMonoBehaviour<GlobalManager>.Instance.ResetAllVariable(_lastSaveData.saveVariableData.saveIngames, _lastSaveData.saveVariableData.saveLocalVariable);
                    GameManager.Instance.AdvSystemCore.ResetCommndClassList(_lastSaveData);
                    MapListManager.Instance.SetSaveList(_lastSaveData.saveListManager.mapSaveList);

                    // A save made during an adventure resumes its scenario; other saves go to the
                    // map only when IsMap is true.
                    if (_lastSaveData.saveListManager.IsAdventure())
                    {
                        StatusManager.isSceneFromLoad = true;
                        StatusManager.isShowMessageWindow = true;
                        // Unlike a new game, here the scene is set before the scenario is loaded
                        // from the save slot.
                        SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);

                        // Loads from the save type and slot number instead of a scenario file
                        // name.
                        GameManager.Instance.AdvSystemCore.LoadScenarioFile(string.Empty, string.Empty, _type, fileNumber, false);
                        StatusManager.isSceneFromTitle = false;
                        StatusManager.isSceneFromGame = false;
                        StatusManager.isGameDisplay = false;
                    }
                    else
                    {
                        // Set for every save that is not an adventure save, before the IsMap
                        // check.
                        StatusManager.isGameDisplay = true;

                        // When neither IsAdventure nor IsMap is true, no scene is set and the
                        // title stays.
                        if (_lastSaveData.saveListManager.IsMap())
                        {
                            SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new MapSceneController(), SceneManager.FadeType.Black);
                        }
                    }
                }
                else
                {
                    // An unreadable save leaves the title open, so its music starts again.
                    sceneChangeFlag = false;
                }

            }
            else
            {
                // Same sequence as the NewGame button: reset, load the opening scenario, replace
                // the scene.
                ClearGameList();
                GameManager.Instance.AdvSystemCore.LoadScenarioFile("start.snr", string.Empty);
                SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
            }
        }

        /// <summary>
        /// セーブ種別抽出
        /// </summary>
        /// <param name="saveType"></param>
        /// <param name="type"></param>
        private void SetSaveType(string saveType,out string type)
        {
            // Maps a panel type name to a save file prefix; any name not listed falls back to
            // "Save".
            switch (saveType)
            {
                case "NormalSave":
                    type = "Save";
                    break;
                case "QuickSave":
                    type = "QuickSave";
                    break;
                case "AutoSave":
                    type = "AutoSave";
                    break;
                default:
                    type = "Save";
                    break;
            }
        }
        #endregion ゲーム開始後処理関数



        #region UIセットアップ


        /// <summary>
        /// Places a button from its UI record: the "title/" prefix plus the module name for the
        /// image, then the position, then visibility.
        /// </summary>
        public void SetupButtonImage(ButtonController bttonObj, UiDataSourse database)
        {
            bttonObj.SetupComponent(LastDirectryName + database.uigismodulename);
            bttonObj.SetPosition(database.uigisdispX, database.uigisdispY);
            bttonObj.SetActive(database.uigisvisible);
        }

        /// <summary>
        /// Loads the record's click sound and plays it; ButtonSelect does the same with the cursor
        /// sound.
        /// </summary>
        public void PlaySe(UiDataSourse database)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(database.uigissndclickfileName);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
        }


        /// <summary>
        /// If the title track is already loaded, it resumes a paused track or starts a stopped one,
        /// and keeps looping on. Otherwise it loads the title track and plays it.
        /// </summary>
        public void SetupTitleBgm() {
            if (SingletonMonoBehaviour<AudioManager>.Instance.ChangeTitleBGMFlag)
            {
                if (SingletonMonoBehaviour<AudioManager>.Instance.PauseFlagBGM)
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.UnPauseBGM();
                }
                else if (!SingletonMonoBehaviour<AudioManager>.Instance.PlayFlag)
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
                }

                // Turns looping back on, since GameStart, NewGame and Extra turn it off before
                // stopping the music.
                SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = true;
            }
            else
            {
                SingletonMonoBehaviour<AudioManager>.Instance.TitleSetUp();
                SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
            }
        }
        #endregion UIセットアップ

        /// <summary>
        /// 破棄
        /// </summary>
        protected override void OnDestroy()
        {
            // Clearing and then dropping both references lets UnloadUnusedAssets free title assets
            // that are no longer used.
            titleImage.Clear();

            titleImage = null;
            titleButton = null;

            // Destroys this controller's GameObject from within its own OnDestroy.
            Destroy(gameObject);
            // Asks Unity to unload assets that nothing references any more, now that the title
            // references have been dropped.
            Resources.UnloadUnusedAssets();
        }
    }
}

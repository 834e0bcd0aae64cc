/*
 * Runs the battle as a per-frame state machine: the scene calls UpdateScene once per frame,
 * `state` holds the current phase, and `next_state` holds a requested phase that is copied into
 * `state` at the end of each call. `battleflag` gates the switch so that a phase's sound,
 * coroutine or action runs once and then waits until something sets the flag again. The timed
 * coroutines show a banner copy, wait 1.2 seconds, and then reopen the gate or raise `victoryflg`
 * or `loseflag`. Once either end flag is up, a mouse press picks the next scene: a scenario, the
 * map, or the skill screen.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using CaltaDex;
using CaltaDex.AdvSystem;
using CaltaDex.UI;

namespace Labyrinth
{
    public partial class BattleController : UIBaseObjectController
    {
        #region ステート関連
        /// <summary>
        /// ステートの種類
        /// </summary>
        public enum State
        {
            /// <summary>
            /// None also serves as the empty value of next_state, meaning that no transition is
            /// pending.
            /// </summary>
            None,
            BattleStart,								// 戦闘開始
            PlayerTurn,                         // プレイヤーのターンの開始
            Command,                      // プレイヤーのコマンド選択
            CommandEnd,                   // プレイヤーのコマンド終了
            Combat_Start,               // プレイヤーの戦闘
            EnemyTurnStart,                     // 敵のターンの開始
            EnemyTurn,                     // 敵のターン
            TurnEnd,                     // ターン終了
            Victory_Effect,                           // 戦闘終了（勝利）演出
            Victory,                           // 戦闘終了（勝利）
            Lose_Effect,                          // 戦闘終了（敗北）演出
            Lose,                          // 戦闘終了（敗北）
            Result,                          // 戦闘終了
            BattleEnd,
            Loading,
        }

        #endregion
        #region バトルScene中演出

        /// <summary>
        /// Shows a copy of the enemy-turn banner, closes the gate and queues EnemyTurn at once.
        /// After 1.2 seconds it destroys whatever `banner` refers to at that moment and sets
        /// `battleflag`, so the next UpdateScene runs EnemyAction.
        /// </summary>
        IEnumerator EnemyTurnC()
        {
            banner = EnemyTurnBanner;
            banner = GameObject.Instantiate(banner);
            banner.transform.SetParent(bannerarea.transform);
            bannerAnim = banner.GetComponent<Animator>();
            battleflag = false;
            next_state = State.EnemyTurn;
            yield return new WaitForSeconds(1.2f);
            Destroy(banner);
            battleflag = true;
        }

        /// <summary>
        /// Waits 1.2 seconds and then destroys the object that effectobj holds at that moment,
        /// which is not necessarily the one spawned if effectobj was reassigned in between.
        /// </summary>
        IEnumerator HealWait()
        {
            yield return new WaitForSeconds(1.2f);
            Destroy(effectobj);
        }

        /// <summary>
        /// Plays the victory sound and shows the victory banner with the gate closed. victoryflg is
        /// raised after 1.2 seconds, and that is what lets UpdateScene react to a mouse press. The
        /// banner is not destroyed here.
        /// </summary>
        IEnumerator Victory()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_victory");
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();
            banner = PlayerVictoryBanner;
            banner = GameObject.Instantiate(banner);
            banner.transform.SetParent(bannerarea.transform);
            battleflag = false;
            yield return new WaitForSeconds(1.2f);
            victoryflg = true;
        }

        /// <summary>
        /// Does the same as Victory, but with the lose sound and banner, and it finishes by raising
        /// loseflag.
        /// </summary>
        IEnumerator Lose()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_lose");
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();
            banner = PlayerLoseBanner;
            banner = GameObject.Instantiate(banner);
            banner.transform.SetParent(bannerarea.transform);
            battleflag = false;
            yield return new WaitForSeconds(1.2f);
            loseflag = true;
        }

        /// <summary>
        /// Resets the shared player state and enemy data held by MapListManager. The Victory and
        /// Lose cases call this before starting their coroutine.
        /// </summary>
        public void Init()
        {
            //戦闘が終わったら
            MapListManager.Instance.s_playerState.SetInitState();
            MapListManager.Instance.s_enemyData.SetInitState();
        }

        #endregion
        #region　コマンド行動管理
        /// <summary>
        /// Save is pinned to 0, so the values run from 0 to 5 and can be cast to int for use as
        /// indexes.
        /// </summary>
        enum SystemButtonType
        {
            //インデックス記載用
            Save = 0,
            Load,
            Menu,
            Config,
            QuickSave,
            QuickLoad,
        }

        enum itemText
        {
            name,
            type,
            text,
        }
        /// <summary>
        /// The values are cast to int to index damageTextList, as the PlayerTurn case does when it
        /// clears both damage texts.
        /// </summary>
        enum damageText
        {
            edamegetext, //  敵のダメージ
            damegetext,  //  プレイヤーダメージ
            foodtext,    //  食料ダメージ
        }

        enum stateText
        {
            atk,
            bonusAtk,
            def,
            bonusDef,
        }

        enum skillText
        {
            name,
            level,
            text,
            ap,
        }

        enum hpText
        {
            currentHp,
            maxHp,
        }

        enum foodText
        {
            currentFood,
            maxFood
        }

        enum apText
        {
            currentAp,
            maxAp,
            perturnAp,
        }
        enum infoText
        {
            playdata,
            difficulry,
        }

        enum battleUi
        {
            turn,
            enemyName,
        }

        enum enemyUi
        {
            bgImage,
            actionBg,
            bgTurn,
        }

        #endregion
        #region　更新処理(ステートごとの処理)
        /// <summary>
        /// Order matters here: debug keys and startflag may set next_state or battleflag, the
        /// switch then acts on the state committed by an earlier call, the end flags check input,
        /// and only after all that is next_state committed into state.
        /// </summary>
        public void UpdateScene()
        {
            #region デバッグ用
            //デバッグ用
            if (StatusManager.gameMode == StatusManager.GameMode.Debug)
            {
                //キー入力で状態移行
                if (Input.GetKeyDown(KeyCode.C)) { next_state = State.PlayerTurn; }
                if (Input.GetKeyDown(KeyCode.X)) { next_state = State.EnemyTurnStart; }
                if (Input.GetKeyDown(KeyCode.A)) { next_state = State.CommandEnd; }
                // Q only reopens the gate, which makes the current state's action run again.
                if (Input.GetKeyDown(KeyCode.Q)) { battleflag = true; }
                if (Input.GetKeyDown(KeyCode.Z)) { next_state = State.EnemyTurn; }

                if (Input.GetKeyDown(KeyCode.E))
                {
                    // Spawns a poison effect at z -1000 under the damage effect area, and HealWait
                    // destroys it 1.2 seconds later.
                    effectobj = PoisonEffect;
                    effectobj = GameObject.Instantiate(effectobj);
                    effectobj.transform.SetParent(battleDamegeEffectArea.transform);
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);  //  座標設定
                    StartCoroutine(HealWait());
                }
            }
            #endregion
            // The command panel stays hidden while commndflag is true; the Command state sets that
            // flag and CommandEnd clears it.
            if (commndflag == true)
            {
                panel.SetActive(false);
            }
            else
            {
                panel.SetActive(true);
            }
            // startflag is one-shot: it opens the gate and queues BattleStart, which the switch
            // handles on the following call, after state has been updated at the end of this one.
            if (startflag == true)
            {
                battleflag = true;
                next_state = State.BattleStart;
                startflag = false;
            }
            // Each case listed below, except TurnEnd and Result, clears battleflag first so that
            // its work happens a single time. Processing resumes only when something sets the flag
            // again, for example EnemyTurnC after its 1.2-second wait.
            if (battleflag)
            {
                switch (state)
                {
                    case State.BattleStart:
                        battleflag = false;
                        SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_start");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();
                        StartCoroutine(PLayerTurnC());
                        break;

                    //プレイヤーターン
                    case State.PlayerTurn:
                        battleflag = false;
                        // Removes any effect left over from the previous turn before the damage
                        // texts are blanked.
                        if (effectobj != null)
                        {
                            Destroy(effectobj);
                        }

                        damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                        damageTextList[(int)damageText.damegetext].SetText(string.Empty);
                        SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_turn");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();
                        StartCoroutine(PLayerTurnC());
                        break;

                    //選択中
                    case State.Command:
                        battleflag = false;
                        commndflag = true;
                        break;


                    //コマンド終了時
                    case State.CommandEnd:
                        battleflag = false;
                        commndflag = false;
                        // A stun value of 0 lets the player act. Any other value skips
                        // PlayerAction and goes straight to the enemy-turn banner.
                        if (MapListManager.Instance.s_playerState.GetIsStunned == 0)
                        {
                            PlayerAction();
                        }
                        else
                        {
                            StartCoroutine(EnemyTurnC());

                        }
                        break;

                    //敵ターン開始時
                    case State.EnemyTurnStart:
                        battleflag = false;
                        // Resets the player's current skill to 0 before the enemy turn begins.
                        MapListManager.Instance.s_playerState.SetNowUseSkill(0);
                        StartCoroutine(EnemyTurnC());
                        break;
                    //敵ターン
                    case State.EnemyTurn:
                        battleflag = false;
                        EnemyAction();
                        break;
                    //ターン終了時
                    case State.TurnEnd:
                        StartCoroutine(TurnEnd());
                        break;

                    // Victory and Lose both reset the shared data through Init before starting the
                    // coroutine that shows their banner.
                    case State.Victory:
                        battleflag = false;
                        Init();
                        StartCoroutine(Victory());
                        break;

                    //常ブロックリザルト
                    case State.Result:
                        break;

                    case State.Lose:
                        battleflag = false;
                        Init();
                        StartCoroutine(Lose());
                        break;
                }
            }

            // GetMouseButton reports the button for as long as it is held, so this branch can run
            // on every frame the button stays down.
            if (loseflag == true)
            {
                if (Input.GetMouseButton(0))
                {
                    StatusManager.isSceneFromGame = true;
                    // A loseLabel of "0" selects the fixed gameover.snr scenario, with empty label
                    // arguments.
                    if (MapListManager.Instance.s_enemyData.loseLabel == "0")
                    {
                        GameManager.Instance.AdvSystemCore.LoadScenarioFile("gameover.snr", "", "");
                        SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController());
                    }
                    else
                    {
                        // Colons are stripped from the label, returnGlobalLabel maps the label to
                        // a path, and only the file name of that path is passed to
                        // LoadScenarioFile along with the label.
                        string label = MapListManager.Instance.s_enemyData.loseLabel.Replace(":", "");
                        string fileName = "";
                        string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);
                        fileName = Path.GetFileName(path);
                        GameManager.Instance.AdvSystemCore.LoadScenarioFile(fileName, label, "");
                        SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController());
                    }
                }
            }

            if (victoryflg == true)
            {
                if (Input.GetMouseButton(0))
                {
                    // Find returns null when no enemy has battleEnemyId, so that id must be in the
                    // enemy list by the time this line runs.
                    Enemy boss = DataBaseHolder_Game.Instance.GetEnemy().Find(x => x.id == MapListManager.Instance.s_enemyData.battleEnemyId);
                    // A rewardskillid1 of 0 means there is no reward skill, so the win label
                    // decides the next scene: "0" returns to the map, and any other value loads
                    // its scenario the same way as the lose label.
                    if (boss.rewardskillid1 == 0)
                    {
                        if (boss.label_win == "0")
                        {
                            SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new MapSceneController());
                        }
                        else
                        {
                            StatusManager.isSceneFromGame = true;
                            string label = boss.label_win; //  戦闘勝利後にシナリオシーンへ飛ばす
                            label = label.Replace(":", "");
                            string fileName = "";
                            string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);
                            fileName = Path.GetFileName(path);
                            GameManager.Instance.AdvSystemCore.LoadScenarioFile(fileName, label, "");
                            SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController());
                        }
                    }
                    else
                    {
                        // When a reward skill is set, the BGM is stopped and the skill-get screen
                        // is shown instead; label_win is not checked on this path.
                        SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
                        SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new SkillGetScrrenSceneController());
                    }
                }
            }

            // ステート
            while (next_state != State.None)
            {
                // ステート更新処理
                state = next_state;
                // Clearing next_state ends the loop after one pass, so each call commits at most
                // the most recently requested state. A request made by a coroutine between frames
                // is committed on the next call.
                next_state = State.None;

            }
            //ターンエンド処理
            if (waitTime >= 2.0f)
            {
                // Once waitTime reaches 2.0, the object that banner refers to is destroyed and the
                // counter restarts at 0.
                GameObject.Destroy(banner);
                waitTime = 0;
            }

        }
        #endregion
    }
}

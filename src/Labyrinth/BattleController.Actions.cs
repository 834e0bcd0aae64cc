/*
 * Applies battle damage and drives turn flow for this part of BattleController. Two methods lower
 * the enemy's HP: one uses the player's chaos gauge minus enemy defence, the other uses a given
 * amount. A third lowers the player's food. Each writes the new value into the shared
 * MapListManager state, updates a text label, shows the damage number and tweens a fill bar from
 * the old ratio to the new one. Turn banners are spawned as instances under a banner area.
 * PlayerAction and EnemyAction read the current choice from MapListManager and hand the real work
 * to coroutines, so they return at once.
 */
using UnityEngine;
using UnityEngine.UI;
using CaltaDex;
using CaltaDex.UI;
using DG.Tweening;

namespace Labyrinth
{
    public partial class BattleController : UIBaseObjectController
    {
        /// <summary>
        /// スキルで敵にダメージを与える
        /// </summary>
        /// <param name="skilldamage">敵に与えるダメージ量</param>
        public void EMagicHpDamege(int skilldamage, float time = 0.5f)
        {
            //ダメージ計算処理が始まる前のプレイヤーのスキルのゲージ量
            float skillgauge = 0;
            //ダメージ計算処理が終わったあとの敵の体力
            int enemyhpdamege = 0;

            // The damage is taken from the player's current chaos gauge, not from the skilldamage
            // argument, which the body never reads.
            skillgauge = MapListManager.Instance.s_playerState.GetChaosGauge;
            // Defence is subtracted flatly. For example, gauge 12 and def 5 gives 7, while gauge 3
            // and def 5 gives -2, which the next check raises to 1.
            var result = skillgauge - MapListManager.Instance.s_enemyData.def;
            if (result < 1)
            {
                //最低ダメージは１
                result = 1;
            }
            // The cast truncates any fraction, so 7.8 becomes 7. Because result is at least 1
            // here, the damage stored is never below 1.
            enemyhpdamege = (int)result;

            //ゲージ計算に使用
            var enemyhpbgsize = (float)MapListManager.Instance.s_enemyData.GetNowHp / (float)MapListManager.Instance.s_enemyData.GetMaxHp;

            //敵の体力計算を行う// 　int型で行った場合、割合で減らす計算が切り捨てで少数が消えて行き後半戻らなくなりゲージが減らなくなる
            var hpber = MapListManager.Instance.s_enemyData.GetNowHp - enemyhpdamege;
            //残ったゲージの量
            float hpgaugesize = (float)hpber / (float)MapListManager.Instance.s_enemyData.GetMaxHp;
            //計算結果を代入
            MapListManager.Instance.s_enemyData.SetNowHp(hpber);
            // 残った体力の量を表示
            enemyHpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_enemyData.GetNowHp.ToString());
            //敵に与えたダメージを表示
            DBUtility_Labyrinth.Instance.UISetupFromDBOrange(damageTextList[(int)damageText.edamegetext], damageTextList[(int)damageText.edamegetext].name);
            // The label is first passed, with its own object name, to UISetupFromDBOrange, and
            // only then is its text set to the damage number. The enemy HP path and the food path
            // follow this same order on their own labels.
            damageTextList[(int)damageText.edamegetext].SetText(enemyhpdamege.ToString());
            //敵の体力ゲージを減らす処理
            hpgauge = DOTween.To(() => enemyhpbgsize, x => enemyHpBer.GetComponent<Image>().fillAmount = x, hpgaugesize, time);
        }

        /// <summary>
        /// HPダメージを与えるかスキルを発動しない
        /// </summary>
        /// <param name="autodamage"></param>
        public void EHpAutoDamege(float autodamage, float time = 0.5f)
        {
            //ダメージ計算処理が終わったあとの敵の体力
            int enemyhpdamege = 0;

            // The float damage is truncated toward zero, so 12.9 deals 12. Unlike EMagicHpDamege
            // there is no minimum of 1, so an amount below 1 deals 0 and an amount of 0 leaves HP
            // unchanged. This method does not clamp HP at zero either; a damage larger than
            // current HP passes a negative value to SetNowHp, and any limit is up to that setter.
            // Trace: max 100, now 80, autodamage 30.4 gives damage 30, hpber 50, and the bar
            // tweens from 0.8 to 0.5 over time seconds.
            enemyhpdamege = (int)autodamage;

            //ゲージ計算に使用
            var enemyhpbgsize = (float)MapListManager.Instance.s_enemyData.GetNowHp / (float)MapListManager.Instance.s_enemyData.GetMaxHp;

            //敵の体力計算を行う// 　int型で行った場合、割合で減らす計算が切り捨てで少数が消えて行き後半戻らなくなりゲージが減らなくなる
            var hpber = MapListManager.Instance.s_enemyData.GetNowHp - enemyhpdamege;
            //残ったゲージの量
            float hpgaugesize = (float)hpber / (float)MapListManager.Instance.s_enemyData.GetMaxHp;
            //計算結果を代入
            MapListManager.Instance.s_enemyData.SetNowHp(hpber);

            // 残った体力の量を表示
            enemyHpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_enemyData.GetNowHp.ToString());

            //敵に与えたダメージを表示
            DBUtility_Labyrinth.Instance.UISetupFromDBOrange(damageTextList[(int)damageText.edamegetext], damageTextList[(int)damageText.edamegetext].name);
            // The number shown is the truncated integer damage, not the float that was passed in.
            damageTextList[(int)damageText.edamegetext].SetText(enemyhpdamege.ToString());
            //敵の体力ゲージを減らす処理
            hpgauge = DOTween.To(() => enemyhpbgsize, x => enemyHpBer.GetComponent<Image>().fillAmount = x, hpgaugesize, time);
        }

        /// <summary>
        /// 敵のスキルで食料ゲージを減らす
        /// </summary> 
        public void FoodDamage(float amount, float time = 0.5f)
        {
            //ゲージ計算に使用
            var beforefood = (float)MapListManager.Instance.s_playerState.GetNowFood / (float)MapListManager.Instance.s_playerState.GetMaxFood;

            //食料の計算を行う
            var nowfood = MapListManager.Instance.s_playerState.GetNowFood - amount;
            //残ったゲージの量
            float afterfood = nowfood / (float)MapListManager.Instance.s_playerState.GetMaxFood;
            //計算結果を代入
            MapListManager.Instance.s_playerState.SetNowFood((int)nowfood);

            // 残った食料の量を表示
            foodTextList[(int)foodText.currentFood].SetText(MapListManager.Instance.s_playerState.GetNowFood.ToString());

            //敵からプレイヤーに与えたダメージを表示
            DBUtility_Labyrinth.Instance.UISetupFromDBOrange(damageTextList[(int)damageText.foodtext], damageTextList[(int)damageText.foodtext].name);
            // The label shows amount exactly as passed, fraction included. For example, now 50,
            // max 100 and amount 7.5 give nowfood 42.5. The bar target is 0.425 because it uses
            // the unrounded value, the stored food is 42 after the int cast, and the label reads
            // 7.5.
            damageTextList[(int)damageText.foodtext].SetText(amount.ToString());

            //敵が使うスキルで食料を削ぎ落とす固有スキルのゲージ量を減らす処理
            hpgauge = DOTween.To(() => beforefood, x => infoFoodGaugeBar.GetComponent<Image>().fillAmount = x, afterfood, time);
        }

        /// <summary>
        /// Spawns the player-turn banner under the banner area and clears battleflag. Each call
        /// creates a new instance, and nothing here destroys an earlier one.
        /// </summary>
        public void PlayerTurn()
        {
            // banner first holds the prefab reference and is then overwritten by the instance that
            // Instantiate returns. From then on the field refers to the scene copy, not the
            // prefab.
            banner = PlayerTurnBanner;
            banner = Instantiate(banner);
            // SetParent is called with only the parent, so Unity keeps the instance's world
            // position rather than its local offset.
            banner.transform.SetParent(bannerarea.transform);
            // The Animator of the new instance, not of the prefab, is cached in bannerAnim.
            bannerAnim = banner.GetComponent<Animator>();
            battleflag = false;
        }

        /// <summary>
        /// Same steps as PlayerTurn, but it spawns EnemyTurnBanner. Both methods write the same
        /// banner and bannerAnim fields, so whichever ran last is the one referenced.
        /// </summary>
        public void EnemyTurn()
        {
            banner = EnemyTurnBanner;
            banner = Instantiate(banner);
            banner.transform.SetParent(bannerarea.transform);
            bannerAnim = banner.GetComponent<Animator>();
            battleflag = false;
        }

        /// <summary>
        /// Starts the player's chosen skill, or moves on to the enemy turn when no skill is
        /// selected. The skill itself plays out in the SkillEffect coroutine.
        /// </summary>
        public void PlayerAction()
        {
            // Both flags are cleared before either branch runs, so the skill branch leaves
            // battleflag false.
            commndflag = false;
            battleflag = false;

            // An empty selection list takes the else branch, which makes the turn pass without an
            // action.
            if (selectSkillList.Count != 0)
            {
                // selectSkillList holds indices into s_haveSkillList, and GetNowUseSkill picks
                // which selected entry to use. For example, with selectSkillList [4, 1] and
                // NowUseSkill 1, listindex is 1, so s_haveSkillList[1] is used.
                int listindex = selectSkillList[MapListManager.Instance.s_playerState.GetNowUseSkill];
                var skill = MapListManager.Instance.s_haveSkillList[listindex];
                // The owned skill entry is matched by id to its database record, which supplies
                // values such as numberatk.
                var skilldata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetSkill().Find(x => x.id == skill.id);
                // The attack count is seeded from the skill only when it is zero. A nonzero count
                // already stored is kept rather than overwritten.
                if (MapListManager.Instance.s_playerState.GetNumberAtk == 0)
                {
                    MapListManager.Instance.s_playerState.SetNumberAtk(skilldata.numberatk);
                }
               
                // The rest of the skill runs over frames inside SkillEffect, and this method
                // returns immediately.
                StartCoroutine(SkillEffect( skilldata, listindex, MapListManager.Instance.s_playerState.GetNowUseSkill));

                // battleflag was already cleared above, so this line repeats that value after the
                // coroutine is started.
                battleflag = false;
            }
            else
            {
                //選択されたスキルがない場合は「次のターン」にスキップ
                next_state = State.EnemyTurnStart;
                // In the no-skill branch, next_state is set to EnemyTurnStart and battleflag is
                // set true. This is the opposite of the skill branch, which leaves battleflag
                // false.
                battleflag = true;
            }
        }

        /// <summary>
        /// 敵の行動選択を行う
        /// </summary>
        public void EnemyAction()
        {
            // The enemy's database record is found by the id of the enemy in this battle. Its
            // action1 to action10 fields hold the action ids that the branches below choose from.
            var enemyData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemy().Find(x => x.id == MapListManager.Instance.s_enemyData.GetBattleEnemyId);

            // GetEnemyActionId, from 1 to 10, selects which actionN field is used. The ten
            // branches differ only in that field. Any value outside 1 to 10 starts no coroutine at
            // all.
            if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 1)
            {
                // A slot value of 0 means the slot is empty. In that case EnemyActionCoroutine is
                // started with 0 instead of a looked-up id.
                if (enemyData.action1 != 0)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action1);
                    // The record is found by x.id equal to enemyData.action1, so the id passed on
                    // is the same value as that slot. The lookup adds no other data to the call.
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    // An empty slot still starts the coroutine, with id 0, so the enemy turn
                    // proceeds even without a configured action.
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 2)
            {
                if (enemyData.action2 != 0)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action2);
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 3)
            {
                if (enemyData.action3 != 0)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action3);
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 4)
            {
                if (enemyData.action4 != 0)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action4);
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 5)
            {
                // Slots 5 to 10 repeat the same lookup-or-zero pattern with their own actionN
                // field.
                if (enemyData.action5 != 0)
                {

                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action5);
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 6)
            {
                if (enemyData.action6 != 0)
                {

                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action6);
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 7)
            {
                if (enemyData.action7 != 0)
                {

                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action7);
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 8)
            {
                if (enemyData.action8 != 0)
                {

                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action8);
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 9)
            {
                if (enemyData.action9 != 0)
                {

                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action9);
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 10)
            {
                // The last slot. With GetEnemyActionId above 10, control falls through every
                // branch and nothing is started.
                if (enemyData.action10 != 0)
                {

                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action10);
                    StartCoroutine(EnemyActionCoroutine(actiondata.id));
                }
                else
                {
                    StartCoroutine(EnemyActionCoroutine(0));
                }
            }

        }

        /// <summary>
        /// Binds the two enemy action hover targets so that entering either one opens the info
        /// window with an action's name and description.
        /// </summary>
        public void SetEnemyActionHovers()
        {
            // Clearing the old listeners first stops repeated calls from stacking handlers.
            // Without it, one hover would run every earlier copy.
            Eaction1Obj.onEnter.RemoveAllListeners();
            Eaction2Obj.onEnter.RemoveAllListeners();
            // The enemy record is looked up once, here, and captured by both lambdas. The action
            // ids, however, are read inside the lambdas at hover time. If the battle enemy
            // changes, this method must be called again for the captured record to match.
            var enemyData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemy().Find(x => x.id == MapListManager.Instance.s_enemyData.GetBattleEnemyId);
            // The first hover target uses GetNextActionId, while the second uses GetEnemyActionId.
            // Both map 1 to 10 onto the same action1 to action10 fields.
            Eaction1Obj.onEnter.AddListener(() => {

                // The window is activated before any text is written. For an id outside 1 to 10 it
                // opens with whatever text it held before. Nothing in these listeners hides it
                // again.
                infoEnemyActionWindowImage.SetActive(true);

                if (MapListManager.Instance.s_enemyData.GetNextActionId == 1)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action1);
                    // The description is a separate text record, found by the action's textid
                    // rather than by the action id.
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    // Entry 0 of the window list receives the action name and entry 1 receives the
                    // description message.
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 2)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action2);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 3)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action3);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 4)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action4);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 5)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action5);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 6)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action6);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 7)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action7);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 8)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action8);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 9)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action9);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetNextActionId == 10)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action10);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }

            });

            // Identical in form to the first listener, but keyed on GetEnemyActionId, the same
            // value EnemyAction uses to choose what the enemy does.
            Eaction2Obj.onEnter.AddListener(() => {
               
                infoEnemyActionWindowImage.SetActive(true);
            
                // The ten branches differ only in which actionN field is looked up, in the same
                // order as the first listener.
                if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 1)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action1);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 2)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action2);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 3)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action3);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }

                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 4)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action4);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }

                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 5)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action5);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }

                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 6)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action6);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }

                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 7)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action7);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }

                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 8)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action8);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }

                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 9)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action9);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }

                else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 10)
                {
                    var actiondata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find(x => x.id == enemyData.action10);
                    var textdata = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Text().Find(x => x.id == actiondata.textid);
                    infoEnemyActionWindowList[0].SetText(actiondata.name);
                    infoEnemyActionWindowList[1].SetText(textdata.message);
                }
            });
        }

        /// <summary>
        /// Rolls a random number and returns true when the roll is at or below 100 minus fPercent.
        /// The result is also stored through SetDeBuffFlg on the shared state, so callers can read
        /// it later.
        /// </summary>
        public static bool Probability(float fPercent)
        {
            // Random.value lies between 0 and 1 inclusive, so f lies between 0 and 100.
            float f = UnityEngine.Random.value * 100f;
            // The threshold is the complement of the argument. With fPercent 30, g is 70, and any
            // roll from 0 to 70 returns true, which is about a 70 percent chance. With fPercent 0
            // the result is always true, and with fPercent 100 it is true only on a roll of
            // exactly 0.
            float g = 100f - fPercent;
            if (f <= g)
            {
                // The flag is written on both paths, so each call overwrites the previous outcome.
                MapListManager.Instance.s_date.SetDeBuffFlg(true);
                return true;
            }
            else
            {
                MapListManager.Instance.s_date.SetDeBuffFlg(false);
                return false;
            }
        }
    }
}

/*
 * Resolves a player skill during battle, closes command input, advances the enemy's action
 * sequence and adds the player's AP for a new turn. SkillEffect, CommandEnd and
 * EnemyActionCoroutine are coroutines that talk to the rest of the controller through two shared
 * fields: next_state, where the battle should move, and battleflag, set to true once a step's
 * waits are over. Player and enemy numbers live in MapListManager's s_playerState and s_enemyData,
 * and whether an action count is below 2 decides if a side keeps acting or the turn passes. A
 * single effectobj field holds the effect on screen, and each visual step destroys or overwrites
 * it with a new clone, waiting in 0.4s steps so the animations can play.
 */
using System.Collections;
using UnityEngine;
using CaltaDex;
using CaltaDex.UI;

namespace Labyrinth
{
    public partial class BattleController : UIBaseObjectController
    {
        #region スキル関係

        /// <summary>
        /// スキルの効果
        /// </summary>
        /// <param name="skill"></param>
        /// <param name="skillareanum"></param>
        /// <param name="selectskillnum"></param>
        /// <returns></returns>
        private IEnumerator SkillEffect(Skill skill, int skillareanum, int selectskillnum)
        {
            // アイテムで攻撃数が回復した場合のみ発動
            if (skill.attackcount != 0 && MapListManager.Instance.s_playerState.GetNumberAtk < 2)
            {
                // 行動数＋１
                if (MapListManager.Instance.s_playerState.Getatkcount == false)
                {
                    // Getatkcount works as a once-only latch: the first item-restored attack sets
                    // it and calls SetnumbercountPPAtk, and later skills skip both calls until the
                    // latch is cleared at the end of this method, on victory or when
                    // selectSkillList runs out.
                    MapListManager.Instance.s_playerState.Setatkcount(true);
                    MapListManager.Instance.s_playerState.SetnumbercountPPAtk();
                }
            }
            //PPスキルで行動数の補正値を加算・減算
            if (skill.skillusecount != 0 && MapListManager.Instance.s_playerState.GetNumberAtk < 2)
            {
                // 行動数＋１
                if (MapListManager.Instance.s_playerState.Getskillcount == false)
                {
                    // Same latch pattern with Getskillcount guarding SetNumberPulsAtk, so the
                    // skill-count bonus is added at most once until the same resets clear it.
                    MapListManager.Instance.s_playerState.SetSkillCount(true);
                    MapListManager.Instance.s_playerState.SetNumberPulsAtk();
                }
            }
            // 行動数＋１ スキル使用
            if (MapListManager.Instance.s_playerState.GetNumberAtk < 2)
            {
                //エリア番号の移動
                skillAreaList[skillareanum - 1].SetInteractive(true);
                // 使ったスキルを反映
                selectSkillList.Remove(selectskillnum);
                // selectskillnum is both the value removed from selectSkillList and the index into
                // battleActionAreaList, whose slot gets the empty skill icon; the area list above
                // is indexed with skillareanum - 1, so skillareanum is 1-based. None of this runs
                // once GetNumberAtk reaches 2.
                battleActionAreaList[selectskillnum].SetupComponent("battle/icon_skill_null");
            }


            // バフ
            if (skill.atkbuff != 0)
            {
                // NOTE: 仮 PlaySEで鳴らしているので予約を入れておく
                SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff");
                // Each skill field below is checked on its own in a fixed order, so a skill with
                // several nonzero fields plays each effect in turn, each one replacing the last.
                // SeSetUp_ForGame picks the clip and PlaySE fires it, so the two calls stay in
                // this order.
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();
                // effectを残すのは出来る限りやめて
                if (effectobj != null)
                {
                    // アニメーションが終わってから次の処理に移る
                    yield return new WaitForSeconds(0.4f); //攻撃の速さ変更
                    // When an earlier effect is still on screen it gets 0.4s, the enemy damage
                    // text is cleared, the effect is destroyed and another 0.4s passes, so the new
                    // buff effect starts about 0.8s later than when nothing was showing.
                    damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                    Destroy(effectobj);// エフェクト終了　animationの速さも変更

                    yield return new WaitForSeconds(0.4f);
                    effectobj = BuffEffect;
                    // effectobj first holds the BuffEffect prefab and is then overwritten by its
                    // clone, so a later Destroy removes the clone and not the prefab.
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleBuffEffectArea.transform);
                    // スプライトアニメーション関係
                    effectAnim = effectobj.GetComponent<Animator>();
                    // The clone is parented under the player's buff area and placed at that area's
                    // anchor with z set to -1000.
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                }
                else
                {
                    effectobj = BuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleBuffEffectArea.transform);
                    // スプライトアニメーション関係
                    effectAnim = effectobj.GetComponent<Animator>();
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                }

                // This wait runs after both branches, letting the buff effect play before the
                // numbers and label change.
                yield return new WaitForSeconds(0.4f);

                float atk = 0;
                // atkbuff is a percentage of the current attack P value, not an added amount:
                // atkbuff 150 gives atk 1.5; with GetAtkP 20, atknow is 30 and atkChange is 10.
                // The int cast truncates, so GetAtkP 15 gives 22.5, then 22, and atkChange 7. An
                // atkbuff below 100 makes atkChange negative.
                atk = (float)skill.atkbuff / 100;
                float atknow = (float)MapListManager.Instance.s_playerState.GetAtkP * atk;//今現在のP状態のAP
                int atkChange = (int)atknow - MapListManager.Instance.s_playerState.GetAtkP;//＋を何ポイント分生かすか
                // The multiplier, the point change and the duration in turns are stored first;
                // SetBuffDeBuffAtk is called after them, and its total GetBuffDeBuffAtk is what
                // the label shows, so the label is only read after that call.
                MapListManager.Instance.s_playerState.SetBuffAtkMagnification(atk);
                MapListManager.Instance.s_playerState.SetBuffAtk(atkChange);
                MapListManager.Instance.s_playerState.SetBuffAtkTurn(skill.turn);
                MapListManager.Instance.s_playerState.SetBuffDeBuffAtk();

                // A negative total is shown with its own minus sign in perturnDeBuffColor; zero or
                // above gets a "+" prefix in white, so zero reads "+0". If the color string fails
                // to parse, the label keeps its previous color.
                if(MapListManager.Instance.s_playerState.GetBuffDeBuffAtk<0)
                {
                    stateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffAtk.ToString());
                    Color col;
                    if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out col))
                    {
                        stateTextList[(int)stateText.bonusAtk].color = col;
                    }
                }
                else
                {
                    stateTextList[(int)stateText.bonusAtk].SetText("+" + MapListManager.Instance.s_playerState.GetBuffDeBuffAtk.ToString());
                    Color col;
                    if (ColorUtility.TryParseHtmlString("#ffffff", out col))
                    {
                        stateTextList[(int)stateText.bonusAtk].color = col;
                    }
                }
            }
            if (skill.defbuff != 0)
            {
                // Unlike the attack buff, the defense buff plays its SE only after any earlier
                // effect has been removed, in both branches.
                if (effectobj != null)
                {
                    // アニメーションが終わってから次の処理に移る
                    yield return new WaitForSeconds(0.4f); //攻撃の速さ変更
                    damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                    Destroy(effectobj);// エフェクト終了　animationの速さも変更

                    yield return new WaitForSeconds(0.4f);
                    // NOTE: SEで鳴らしているので予約を入れておく
                    SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                    effectobj = BuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleBuffEffectArea.transform);
                    // スプライトアニメーション関係
                    effectAnim = effectobj.GetComponent<Animator>();
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                }
                else
                {
                    // NOTE: SEで鳴らしているので予約を入れておく
                    SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                    effectobj = BuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleBuffEffectArea.transform);
                    // スプライトアニメーション関係
                    effectAnim = effectobj.GetComponent<Animator>();
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                }

                yield return new WaitForSeconds(0.4f);

                float def = 0;
                // Same percentage rule as attack: defbuff 120 with GetDefP 10 gives def 1.2,
                // defnow 12 and defChange 2.
                def = (float)skill.defbuff / 100;
                float defnow = (float)MapListManager.Instance.s_playerState.GetDefP * def;//今現在のP状態のAP
                int defChange = (int)defnow - MapListManager.Instance.s_playerState.GetDefP;//何ポイント分上昇した状態か
                MapListManager.Instance.s_playerState.SetBuffDefMagnification(def);
                MapListManager.Instance.s_playerState.SetBuffDef(defChange);
                MapListManager.Instance.s_playerState.SetBuffDefTurn(skill.turn);
                MapListManager.Instance.s_playerState.SetBuffDeBuffDef();

                // Same sign and color rule as the attack label, applied to the defense bonus
                // label.
                if (MapListManager.Instance.s_playerState.GetBuffDeBuffDef < 0)
                {
                    stateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffDef.ToString());
                    Color col;
                    if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out col))
                    {
                        stateTextList[(int)stateText.bonusDef].color = col;
                    }
                }
                else
                {
                    stateTextList[(int)stateText.bonusDef].SetText("+" + MapListManager.Instance.s_playerState.GetBuffDeBuffDef.ToString());
                    Color col;
                    if (ColorUtility.TryParseHtmlString("#ffffff", out col))
                    {
                        stateTextList[(int)stateText.bonusDef].color = col;
                    }
                }
            }
            // Charge, guard and evasion remove the effect already on screen, after 0.4s, before
            // they show their own.
            if (skill.chargemultiplier != 0)
            {
                // NOTE: SEで鳴らしているので予約を入れておく
                SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                if (effectobj != null)
                {
                    yield return new WaitForSeconds(0.4f);
                    Destroy(effectobj);
                }
                // There is no wait after the charge effect is created; the multiplier is stored
                // straight away.
                effectobj = BuffEffect;
                effectobj = Instantiate(effectobj);
                effectobj.transform.SetParent(battleBuffEffectArea.transform);
                // スプライトアニメーション関係
                effectAnim = effectobj.GetComponent<Animator>();
                effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                MapListManager.Instance.s_playerState.SetChage(skill.chargemultiplier);
                // battleIconList[0] is the charge icon; the miss path in the damage step hides it
                // again when it resets the charge to 0.
                battleIconList[0].SetActive(true);
            }

            if (skill.defend != 0)
            {
                // NOTE: SEで鳴らしているので予約を入れておく
                SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                if (effectobj != null)
                {
                    yield return new WaitForSeconds(0.4f);
                    Destroy(effectobj);
                }
                effectobj = BuffEffect;
                effectobj = Instantiate(effectobj);
                effectobj.transform.SetParent(battleBuffEffectArea.transform);
                // スプライトアニメーション関係
                effectAnim = effectobj.GetComponent<Animator>();
                effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                // Guard stores skill.defend, sets the defense state to 1 and passes defendvalue
                // on, then shows battleIconList[1] as its icon.
                MapListManager.Instance.s_playerState.SetDefend(skill.defend);
                MapListManager.Instance.s_playerState.SetIsDefense(1);//防御状態に
                MapListManager.Instance.s_playerState.SetDefendValuePuls(skill.defendvalue);//防御値の加算
                battleIconList[1].SetActive(true);
            }

            // アイテム
            if (skill.nextturnapgain != 0)
            {
                // APの回復の上限値の上昇
                MapListManager.Instance.s_playerState.SetatkcountUpAp(skill.nextturnapgain);
            }

            // デバフ
            if (skill.atkdebuff != 0)
            {
                // NOTE: SEで鳴らしているので予約を入れておく
                SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_debuff");
                // Debuffs play their SE before any waiting, and their effect is parented under the
                // enemy-side buff area instead of the player's.
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                // effectを残すのは出来る限りやめて
                if (effectobj != null)
                {
                    // アニメーションが終わってから次の処理に移る
                    yield return new WaitForSeconds(0.4f); //攻撃の速さ変更
                    damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                    Destroy(effectobj);// エフェクト終了　animationの速さも変更
                    yield return new WaitForSeconds(0.4f);

                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                }
                else
                {
                    // effectを残すのは出来る限りやめて
                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                }
                // Whether the debuff lands is read from s_date's debuff flag right after
                // Probability is called with the enemy's current debuff resistance; the defense
                // debuff and poison below decide their outcome the same way.
                Probability(MapListManager.Instance.s_enemyData.GetResistDeBuff);
                if (MapListManager.Instance.s_date.GetDeBuffFlg == true)
                {
                    float atk = 0;
                    // atkdebuff is the percentage taken away: atkdebuff 30 gives atk 0.7; with
                    // enemy GetAtk 20, atknow is 14 and atkChange is -6. The int cast truncates,
                    // so GetAtk 15 gives 10.5, then 10, and atkChange -5.
                    atk = (float)(100 - skill.atkdebuff) / 100;
                    float atknow = (float)MapListManager.Instance.s_enemyData.GetAtk * atk;//今現在のE状態のAP
                    int atkChange = (int)atknow - MapListManager.Instance.s_enemyData.GetAtk;//＋を何ポイント分上昇した状態か
                    // The enemy reuses SetBuffAtkMagnification for the debuff multiplier while the
                    // point change goes to SetDeBuffatk; the total shown is read only after
                    // SetBuffDeBuffAtk.
                    MapListManager.Instance.s_enemyData.SetBuffAtkMagnification(atk);
                    MapListManager.Instance.s_enemyData.SetDeBuffatk(atkChange);
                    MapListManager.Instance.s_enemyData.SetDeBuffAtkTurn(skill.turn);
                    MapListManager.Instance.s_enemyData.SetBuffDeBuffAtk();
                    if (MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk < 0)
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());
                        Color col;
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out col))
                        {
                            enemyStateTextList[(int)stateText.bonusAtk].color = col;
                        }
                    }
                    else
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());
                        Color col;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out col))
                        {
                            enemyStateTextList[(int)stateText.bonusAtk].color = col;
                        }
                    }
                }
                else
                {
                    // On a failed roll no stat changes and only "miss" appears on the enemy damage
                    // text; the debuff effect created above still plays.
                    damageTextList[(int)damageText.edamegetext].SetText("miss");
                }

            }
            if (skill.defdebuff != 0)
            {
                // NOTE: SEで鳴らしているので予約を入れておく
                SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_debuff");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                // effectを残すのは出来る限りやめて
                if (effectobj != null)
                {
                    // アニメーションが終わってから次の処理に移る
                    yield return new WaitForSeconds(0.4f); //攻撃の速さ変更
                    damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                    Destroy(effectobj);// エフェクト終了　animationの速さも変更

                    yield return new WaitForSeconds(0.4f);

                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    // スプライトアニメーション関係
                    effectAnim = effectobj.GetComponent<Animator>();
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                }
                else
                {
                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    // スプライトアニメーション関係
                    effectAnim = effectobj.GetComponent<Animator>();
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                }
                Probability(MapListManager.Instance.s_enemyData.GetResistDeBuff);

                if (MapListManager.Instance.s_date.GetDeBuffFlg == true)
                {
                    float def = 0;
                    // defdebuff 25 with enemy GetDef 12 gives def 0.75, defnow 9 and defChange -3.
                    def = (float)(100 - skill.defdebuff) / 100;
                    float defnow = (float)MapListManager.Instance.s_enemyData.GetDef * def;//今現在のE状態のAP
                    int defChange = (int)defnow - MapListManager.Instance.s_enemyData.GetDef;//＋を何ポイント分上昇した状態か
                    MapListManager.Instance.s_enemyData.SetBuffDefMagnification(def);
                    MapListManager.Instance.s_enemyData.SetDeBuffdef(defChange);
                    MapListManager.Instance.s_enemyData.SetDeBuffDefTurn(skill.turn);
                    MapListManager.Instance.s_enemyData.SetBuffDeBuffDef();

                    // Same sign and color rule as the other bonus labels, written to the enemy's
                    // defense label.
                    if (MapListManager.Instance.s_enemyData.GetBuffDeBuffDef < 0)
                    {
                        enemyStateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());
                        Color col;
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out col))
                        {
                            enemyStateTextList[(int)stateText.bonusDef].color = col;
                        }
                    }
                    else
                    {
                        enemyStateTextList[(int)stateText.bonusDef].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());
                        Color col;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out col))
                        {
                            enemyStateTextList[(int)stateText.bonusDef].color = col;
                        }
                    }
                }
                else
                {
                    damageTextList[(int)damageText.edamegetext].SetText("miss");
                }
            }
            if (skill.avo != 0)
            {
                // NOTE: SEで鳴らしているので予約を入れておく
                SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                if (effectobj != null)
                {
                    yield return new WaitForSeconds(0.4f);
                    Destroy(effectobj);
                }
                effectobj = BuffEffect;
                effectobj = Instantiate(effectobj);
                effectobj.transform.SetParent(battleBuffEffectArea.transform);
                // スプライトアニメーション関係
                effectAnim = effectobj.GetComponent<Animator>();
                effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                // The player's evasion is stored from skill.avo and shown by battleIconList[2];
                // the enemy's evasion, in contrast, is used up by the first damaging skill it
                // meets below.
                MapListManager.Instance.s_playerState.SetAvo(skill.avo);
                battleIconList[2].SetActive(true);
            }
            if (skill.resistdebuff != 0)
            {
                // NOTE: SEで鳴らしているので予約を入れておく
                SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_debuff");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                if (effectobj != null)
                {
                    // アニメーションが終わってから次の処理に移る
                    yield return new WaitForSeconds(0.4f); //攻撃の速さ変更
                    damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                    Destroy(effectobj);// エフェクト終了　animationの速さも変更
                    
                    yield return new WaitForSeconds(0.4f);

                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    // スプライトアニメーション関係
                    effectAnim = effectobj.GetComponent<Animator>();
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);

                }
                else
                {
                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    // スプライトアニメーション関係
                    effectAnim = effectobj.GetComponent<Animator>();
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                }

                // Lowering resistance has no roll and no label update: the enemy's resist value
                // and its duration are set directly, and that value then feeds the Probability
                // calls of later debuffs and poison.
                MapListManager.Instance.s_enemyData.SetResistDeBuff(skill.resistdebuff);
                MapListManager.Instance.s_enemyData.SetResistDeBuffTurn(skill.turn);
            }

            //攻撃・反動
            if (skill.damage != 0)
            {
                // Every damaging skill adds to this count whether it hits or is evaded.
                MapListManager.Instance.s_playerState.SetnumbercountPulsAtk();

                // Only when GetitematkcounttoAp is exactly 1 does a damaging skill add 1 through
                // SetatkcountUpAp; any other value adds nothing here.
                if (MapListManager.Instance.s_playerState.GetitematkcounttoAp == 1)
                {
                    MapListManager.Instance.s_playerState.SetatkcountUpAp(1);
                }

                // Enemy evasion is checked before any damage: 0 means the hit lands; any other
                // value makes this skill miss and is then cleared, so evasion absorbs one damaging
                // skill.
                if (MapListManager.Instance.s_enemyData.GetAvo == 0)
                {
                    // NOTE: SEで鳴らしているので予約を入れておく
                    SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_hit");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                    //攻撃したらスキル発動回数+1 //反動スキル用
                    MapListManager.Instance.s_playerState.SetSkillAttackCountPuls();
                    // 当たった時の効果
                    effectobj = Effect01;
                    // The hit effect goes under the enemy damage area, and EHpDamege then receives
                    // both the damage value and the skill itself.
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEdamegeEffectArea.transform);
                    // スプライトアニメーション関係
                    effectAnim = effectobj.GetComponent<Animator>();
                    Vector3 offSet = new Vector3(0, 0);
                    effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(offSet.x, offSet.y, -1000);

                    // ダメージ計算
                    EHpDamege(skill.damage, skill);

                    // Drain only follows a landed hit: after 0.4s the enemy damage text is cleared
                    // and the hit effect destroyed, and after another 0.4s the heal effect appears
                    // under the player's buff area and HpHeal receives drainhp.
                    if(skill.drainhp != 0)
                    {
                        // アニメーションが終わってから次の処理に移る
                        yield return new WaitForSeconds(0.4f); //攻撃の速さ変更
                        damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                        Destroy(effectobj);// エフェクト終了　animationの速さも変更

                        yield return new WaitForSeconds(0.4f);
                        // NOTE: SEで鳴らしているので予約を入れておく
                        SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_heal");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                        effectobj = HealEffect;
                        effectobj = Instantiate(effectobj);
                        effectobj.transform.SetParent(battleBuffEffectArea.transform);
                        effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(offSet.x, offSet.y, -1000);
                        HpHeal(skill.drainhp);
                       
                    }
                }
                else
                {
                    // A miss spends any stored charge: the multiplier is reset to 0 and the charge
                    // icon hidden, so charge does not carry over to the next hit.
                    if (MapListManager.Instance.s_playerState.GetChage != 0)
                    {
                        MapListManager.Instance.s_playerState.SetChage(0);
                        battleIconList[0].SetActive(false);
                    }

                    // NOTE: 仮 PlaySEで鳴らしているので予約を入れておく
                    SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_miss");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                    //回避判定
                    // The font material is looked up by the name of the second damage text, but it
                    // is applied to the first one, so the "miss" text takes that style.
                    G_FontSetting g_FontSetting = DataBaseHolder_Game.Instance.GetG_FontSetting(damageTextList[(int)damageText.damegetext].name);
                    Material fontmaterial = (Material)Resources.Load("FontAssets/" + g_FontSetting.materialpreset);
                    damageTextList[(int)damageText.edamegetext].fontMaterial = fontmaterial;
                    damageTextList[(int)damageText.edamegetext].SetText("miss");

                    // After one miss the enemy's evasion is cleared and its icon,
                    // EbattleIconList[2], hidden.
                    MapListManager.Instance.s_enemyData.SetAvo(0);
                    EbattleIconList[2].SetActive(false);
                }
            }

            //毒
            if (skill.poison != 0)
            {
                // The enemy's table row is looked up by its battle id each time; a nonzero
                // resistpoison is used for the roll, and only a zero table value falls back to the
                // current GetResistDeBuff.
                Enemy enemyData = DataBaseHolder_Game.Instance.GetEnemy().Find(x => x.id == MapListManager.Instance.s_enemyData.GetBattleEnemyId);
                float poisonresist = enemyData.resistpoison;
                if (poisonresist != 0)
                {
                    Probability(poisonresist);
                }
                else
                {
                    Probability(MapListManager.Instance.s_enemyData.GetResistDeBuff);
                }

                if (MapListManager.Instance.s_date.GetDeBuffFlg == true)
                {
                    // NOTE: SEで鳴らしているので予約を入れておく
                    SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_poisoned");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                    
                    // Poison sets the poisoned state and restarts its turn count at 0, so
                    // poisoning an already poisoned enemy starts the count again.
                    MapListManager.Instance.s_enemyData.SetIsPoison(1);
                    MapListManager.Instance.s_enemyData.SetPoisonTurn(0);

                    if (effectobj != null)
                    {
                        // アニメーションが終わってから次の処理に移る
                        yield return new WaitForSeconds(0.4f); //攻撃の速さ変更
                        damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                        Destroy(effectobj);// エフェクト終了　animationの速さも変更

                        yield return new WaitForSeconds(0.4f);

                        effectobj = PoisonEffect;
                        effectobj = Instantiate(effectobj);
                        effectobj.transform.SetParent(battleEdamegeEffectArea.transform);
                        // スプライトアニメーション関係
                        effectAnim = effectobj.GetComponent<Animator>();
                        effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                        // EbattleIconList[5] is the enemy's poison icon, turned on in both
                        // branches.
                        EbattleIconList[5].SetActive(true);
                    }
                    else
                    {
                        // スプライトアニメーション関係
                        effectobj = PoisonEffect;
                        effectobj = Instantiate(effectobj);
                        effectobj.transform.SetParent(battleEdamegeEffectArea.transform);
                        effectAnim = effectobj.GetComponent<Animator>();
                        effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1000);
                        EbattleIconList[5].SetActive(true);
                    }
                }
                else
                {
                    // NOTE: 仮 PlaySEで鳴らしているので予約を入れておく
                    SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_miss");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE();

                    // A resisted poison plays the miss SE and shows "miss" but creates no effect.
                    damageTextList[(int)damageText.edamegetext].SetText("miss");
                }
            }

            // 戦闘終了判定
            if (MapListManager.Instance.s_enemyData.GetNowHp <= 0)
            {
                // Victory is checked first, so an enemy at 0 HP or below ends the sequence no
                // matter how many actions remain; the enemy image fades through DoTweenOperator,
                // and after 1s both once-only latches are cleared and the last effect destroyed.
                next_state = State.Victory;
                DoTweenOperator.Instance.SetFadeAlpha(enemyImage.ImageComponent, 1, 0);
                yield return new WaitForSeconds(1.0f);
                MapListManager.Instance.s_playerState.Setatkcount(false);
                MapListManager.Instance.s_playerState.SetSkillCount(false);
                damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                Destroy(effectobj);
                battleflag = true;
            }
            // 行動数が２回に満たなかったらターンを切り替えない
            else if (MapListManager.Instance.s_playerState.GetNumberAtk < 2)
            {
                // With fewer than two actions counted, the turn passes to the enemy only when
                // every selected skill has been used, after the latches, action count and in-use
                // skill are reset to 0. Otherwise next_state is left as it was and the player can
                // pick another skill.
                if (selectSkillList.Count == 0)
                {
                    MapListManager.Instance.s_playerState.Setatkcount(false);
                    MapListManager.Instance.s_playerState.SetSkillCount(false);
                    MapListManager.Instance.s_playerState.Setnumberatkcount(0);
                    MapListManager.Instance.s_playerState.SetNowUseSkill(0);
                    next_state = State.EnemyTurnStart;
                }

                // This runs in both cases, so when the list was just emptied it follows the reset
                // to 0.
                MapListManager.Instance.s_playerState.SetNowUseSkillPlus();

                yield return new WaitForSeconds(1.0f);
                damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                // After 1s the enemy damage text is cleared, GetNumberAtk is set back to 0 and the
                // effect destroyed.
                MapListManager.Instance.s_playerState.SetNumberAtk(0);
                Destroy(effectobj);// アクティブへ
                battleflag = true;
            }
            else
            {
                // With two or more actions counted, one is removed and next_state is not changed;
                // the step ends after 0.4s with the effect destroyed.
                MapListManager.Instance.s_playerState.SetMinusNumberAtk(1);
                //攻撃演出が終わったらターンを切り替える
                // アニメーションが終わってから次の処理に移る
                yield return new WaitForSeconds(0.4f); //攻撃の速さ変更
                damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                Destroy(effectobj);// エフェクト終了　animationの速さも変更
                battleflag = true;
            }
        }

        /// <summary>
        /// Sets next_state to CommandEnd at once, but sets battleflag only after 0.4s, so the state
        /// is chosen before the wait finishes.
        /// </summary>
        private IEnumerator CommandEnd()
        {
            next_state = State.CommandEnd;

            yield return new WaitForSeconds(0.4f); //攻撃の速さ変更

            battleflag = true;
        }

        #endregion

        #region 敵関係
        /// <summary>
        /// id 0 means the enemy has no action to run. A nonzero id looks up its EnemyAction row and
        /// seeds the enemy's action count with numberatk only while the count is 0, so repeated
        /// calls during a multi-action sequence do not reset it: numberatk 3 is set on the first
        /// call and later calls leave the count to SetMinusNumberAtk.
        /// </summary>
        private IEnumerator EnemyActionCoroutine(int id)
        {
            if (id != 0)
            {
                //ベース
                EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id == id);

                //すでにセットされているか判定できるよう変更されました
                if (MapListManager.Instance.s_enemyData.GetNumberAtk == 0)
                {
                    MapListManager.Instance.s_enemyData.SetNumberAtk(enemyAction.numberatk);
                }
            }

            // A nonzero id hands off to EnemyAction and this coroutine ends without waiting for it
            // or setting battleflag.
            if (id != 0)
            {
                // 攻撃アクション
                StartCoroutine(EnemyAction(id));
            }
            else if (MapListManager.Instance.s_playerState.GetNowHp <= 0)
            {
                // プレイヤーが死んでいた場合は敵ターン飛ばしてゲームオーバーへ
                next_state = State.Lose;
                // With id 0 the player's HP is checked before the action count, so a dead player
                // goes straight to Lose.
                battleflag = true;
            }
            // 行動数が２回に満たなかったらターンを切り替えない
            else if (MapListManager.Instance.s_enemyData.GetNumberAtk < 2)
            {
                // With fewer than two enemy actions counted, the enemy's turn ends: next_state is
                // TurnEnd, and after 1s the player-side damage text is cleared and the turn
                // counter is incremented and shown.
                next_state = State.TurnEnd;
                yield return new WaitForSeconds(1.0f);
                damageTextList[(int)damageText.damegetext].SetText(string.Empty);
                // ターン加算
                MapListManager.Instance.s_enemyData.SetPulsBattleTurn();
                battleUiTextList[(int)battleUi.turn].SetText(MapListManager.Instance.s_enemyData.GetBattleTurn.ToString());

                battleflag = true;
            }
            else
            {
                // 攻撃演出が終わったらターンを切り替える
                // アニメーションが終わってから次の処理に移る
                yield return new WaitForSeconds(0.4f); //攻撃の速さ変更
                damageTextList[(int)damageText.damegetext].SetText(string.Empty);

                // ターン加算（ターンは各キャラごとで加算だけどターン数の表記は１つで混乱しそう問題あり）
                battleUiTextList[(int)battleUi.turn].SetText(MapListManager.Instance.s_enemyData.GetBattleTurn.ToString());
                // With two or more actions counted, the turn counter is shown without
                // incrementing, one action is removed and next_state is left unchanged.
                MapListManager.Instance.s_enemyData.SetMinusNumberAtk();
                battleflag = true;
            }
        }
        #endregion

        #region APのターン回復関係
        /// <summary>
        /// AP gained per turn is earnperturnAp, or a flat 1 when food is 0 or below and difficulty
        /// is not 1, plus any pending GetatkcounttoAp bonus. Example: nowAp 3 and bonus 2 give 6
        /// when starving on difficulty 2; fed with earnperturnAp 4 they give 9.
        /// </summary>
        public void HealAp()
        {
            int itemap = 0;
            if (MapListManager.Instance.s_playerState.GetatkcounttoAp != 0)
            {
                itemap = MapListManager.Instance.s_playerState.GetatkcounttoAp;
            }
            if (MapListManager.Instance.s_playerState.GetNowFood <= 0
                    && MapListManager.Instance.s_date.GetGameDiffculty != 1) //簡単モードでは空腹でもAP加算できるように
            {
                // APを１加算
                int yobi = 0;
                yobi = MapListManager.Instance.s_playerState.GetNowAp;
                yobi = yobi + 1 +  itemap;
                MapListManager.Instance.s_playerState.SetNowAp(yobi);
                apTextList[(int)apText.currentAp].SetText(MapListManager.Instance.s_playerState.nowAp.ToString());
            }
            else
            {
                // APを１加算
                int yobi = 0;
                yobi = MapListManager.Instance.s_playerState.GetNowAp;
                yobi = yobi + MapListManager.Instance.s_playerState.GetearnperturnAp + itemap;
                MapListManager.Instance.s_playerState.SetNowAp(yobi);
                apTextList[(int)apText.currentAp].SetText(MapListManager.Instance.s_playerState.nowAp.ToString());
            }

            // The pending bonus is cleared after being added, so it is granted on one turn only.
            if(MapListManager.Instance.s_playerState.GetatkcounttoAp != 0)
            {
                MapListManager.Instance.s_playerState.SetatkcounttoAp(0);
            }

        }
        #endregion

        /// <summary>
        /// Has an empty body; calling it changes nothing.
        /// </summary>
        public void SetText()
        {
        }
    }
}

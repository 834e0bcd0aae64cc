/*
 * Runs the end-of-turn phase of a battle as a Unity coroutine, step by step, with timed pauses so
 * each visual effect stays on screen. It advances the enemy's next action and counts down timed
 * attack and defense modifiers on both sides, redrawing their bonus labels. It then ticks poison
 * on both sides and the player's stun, and applies the enemy's automatic effects from its database
 * entry. The shared effectobj field holds whichever effect is showing, so each step clears the
 * previous one before spawning its own. The coroutine sets next_state first and only then raises
 * battleflag, which stays false until that choice is made.
 */
using System.Collections;
using UnityEngine;
using CaltaDex;

namespace Labyrinth
{
    public partial class BattleController : UIBaseObjectController
    {
        /// <summary>
        /// Every path out of this coroutine sets next_state before battleflag. It is Lose when
        /// poison leaves the player at 0 HP, Victory when poison or the later automatic effects
        /// leave the enemy at 0, and PlayerTurn otherwise, so next_state is already final whenever
        /// battleflag reads true.
        /// </summary>
        public IEnumerator TurnEnd()
        {
            // Cleared at the start so that, through all the waits below, battleflag reports the
            // turn end as still running.
            battleflag = false;

            // The enemy action id is advanced before ShowEnemyActions and SetEnemyActionHovers, so
            // both of them read the id this call leaves.
            MapListManager.Instance.s_enemyData.SetPulsEnemyActionId();

            ShowEnemyActions();

            SetEnemyActionHovers();

            // Eight blocks of the same shape follow: the player's attack buff, defense buff,
            // attack debuff and defense debuff, then the same four for the enemy. A counter of 0
            // means that modifier is idle and the block is skipped. Otherwise the counter is
            // advanced by its TurnTime setter and read again, and only if it now reads 0 is the
            // modifier recomputed and the label redrawn. A counter that is still nonzero after the
            // tick leaves the label's old text in place.
            if(MapListManager.Instance.s_playerState.GetBuffAtkTurn != 0)
            {
                // The check just below sees only the value this call leaves, so the label redraw
                // depends on this tick happening first.
                MapListManager.Instance.s_playerState.SetBuffAtkTurnTime();

                if(MapListManager.Instance.s_playerState.GetBuffAtkTurn == 0)
                {
                    // SetBuffDeBuffAtk recomputes the value behind the bonusAtk label. The attack
                    // debuff block further down calls the same method and writes to the same
                    // label, so both counters feed one displayed number.
                    MapListManager.Instance.s_playerState.SetBuffDeBuffAtk();
                    // The sign picks the format. A negative value already carries its minus sign
                    // from ToString, so -3 shows as "-3" in perturnDeBuffColor, while 2 shows as
                    // "+2" and 0 shows as "+0", both in white.
                    if(MapListManager.Instance.s_playerState.GetBuffDeBuffAtk < 0)
                    {
                        stateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffAtk.ToString());

                        Color color;
                        // The color is applied only if perturnDeBuffColor parses as an HTML color
                        // string. If parsing fails, the label keeps whatever color it had, but its
                        // text is still updated.
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                        {
                            stateTextList[(int)stateText.bonusAtk].color = color;
                        }
                    }
                    else
                    {
                        // "#ffffff" always parses, so this branch always resets the label to
                        // white, replacing a debuff color left from an earlier negative value.
                        stateTextList[(int)stateText.bonusAtk].SetText("+" + MapListManager.Instance.s_playerState.GetBuffDeBuffAtk.ToString());

                        Color color;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                        {
                            stateTextList[(int)stateText.bonusAtk].color = color;
                        }
                    }
                }
            }
            // Same tick-and-redraw pattern for the player's defense buff, writing the bonusDef
            // label through SetBuffDeBuffDef.
            if(MapListManager.Instance.s_playerState.GetBuffDefTurn != 0)
            {
                MapListManager.Instance.s_playerState.SetBuffDefTurnTime();

                if(MapListManager.Instance.s_playerState.GetBuffDefTurn == 0)
                {
                    MapListManager.Instance.s_playerState.SetBuffDeBuffDef();
                    if(MapListManager.Instance.s_playerState.GetBuffDeBuffDef < 0)
                    {
                        stateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffDef.ToString());

                        Color color;
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                        {
                            stateTextList[(int)stateText.bonusDef].color = color;
                        }
                    }
                    else
                    {
                        stateTextList[(int)stateText.bonusDef].SetText("+" + MapListManager.Instance.s_playerState.GetBuffDeBuffDef.ToString());
                        Color color;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                        {
                            stateTextList[(int)stateText.bonusDef].color = color;
                        }
                    }
                }
            }
            // The attack debuff has its own counter but shares SetBuffDeBuffAtk and the bonusAtk
            // label with the attack buff. If both counters reach 0 on the same turn end, the label
            // is recomputed and redrawn twice, and the second write is the one that stays.
            if(MapListManager.Instance.s_playerState.GetDeBuffAtkTurn != 0)
            {
                MapListManager.Instance.s_playerState.SetDeBuffAtkTurnTime();

                if(MapListManager.Instance.s_playerState.GetDeBuffAtkTurn == 0)
                {
                    MapListManager.Instance.s_playerState.SetBuffDeBuffAtk();
                    if(MapListManager.Instance.s_playerState.GetBuffDeBuffAtk < 0)
                    {
                        stateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffAtk.ToString());

                        Color color;
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                        {
                            stateTextList[(int)stateText.bonusAtk].color = color;
                        }
                    }
                    else
                    {
                        stateTextList[(int)stateText.bonusAtk].SetText("+" + MapListManager.Instance.s_playerState.GetBuffDeBuffAtk.ToString());
                        Color color;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                        {
                            stateTextList[(int)stateText.bonusAtk].color = color;
                        }
                    }
                }
            }
            // Defense debuff counterpart of the block above, sharing SetBuffDeBuffDef and the
            // bonusDef label with the defense buff.
            if(MapListManager.Instance.s_playerState.GetDeBuffDefTurn != 0)
            {
                MapListManager.Instance.s_playerState.SetDeBuffDefTurnTime();

                if(MapListManager.Instance.s_playerState.GetDeBuffDefTurn == 0)
                {
                    MapListManager.Instance.s_playerState.SetBuffDeBuffDef();
                    if(MapListManager.Instance.s_playerState.GetBuffDeBuffDef < 0)
                    {
                        stateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffDef.ToString());

                        Color color;
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                        {
                            stateTextList[(int)stateText.bonusDef].color = color;
                        }
                    }
                    else
                    {
                        stateTextList[(int)stateText.bonusDef].SetText("+" + MapListManager.Instance.s_playerState.GetBuffDeBuffDef.ToString());
                        Color color;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                        {
                            stateTextList[(int)stateText.bonusDef].color = color;
                        }
                    }
                }
            }
            // The four enemy blocks repeat the player logic on s_enemyData and write to
            // enemyStateTextList, which is indexed with the same stateText values as the player's
            // list.
            if(MapListManager.Instance.s_enemyData.GetBuffAtkTurn != 0)
            {
                MapListManager.Instance.s_enemyData.SetBuffAtkTurnTime();

                if(MapListManager.Instance.s_enemyData.GetBuffAtkTurn == 0)
                {
                    MapListManager.Instance.s_enemyData.SetBuffDeBuffAtk();
                    if(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk < 0)
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());

                        Color color;
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                        {
                            enemyStateTextList[(int)stateText.bonusAtk].color = color;
                        }
                    }
                    else
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());
                        Color color;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                        {
                            enemyStateTextList[(int)stateText.bonusAtk].color = color;
                        }
                    }
                }
            }
            // Enemy defense buff, redrawing the enemy's bonusDef label when its counter reaches 0.
            if(MapListManager.Instance.s_enemyData.GetBuffDefTurn != 0)
            {
                MapListManager.Instance.s_enemyData.SetBuffDefTurnTime();

                if(MapListManager.Instance.s_enemyData.GetBuffDefTurn == 0)
                {
                    MapListManager.Instance.s_enemyData.SetBuffDeBuffDef();
                    if(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef < 0)
                    {
                        enemyStateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());

                        Color color;
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                        {
                            enemyStateTextList[(int)stateText.bonusDef].color = color;
                        }
                    }
                    else
                    {
                        enemyStateTextList[(int)stateText.bonusDef].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());
                        Color color;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                        {
                            enemyStateTextList[(int)stateText.bonusDef].color = color;
                        }
                    }
                }
            }
            // Enemy attack debuff, sharing SetBuffDeBuffAtk and the enemy bonusAtk label with the
            // enemy attack buff above.
            if(MapListManager.Instance.s_enemyData.GetDeBuffAtkTurn != 0)
            {
                MapListManager.Instance.s_enemyData.SetDeBuffAtkTurnTime();

                if(MapListManager.Instance.s_enemyData.GetDeBuffAtkTurn == 0)
                {
                    MapListManager.Instance.s_enemyData.SetBuffDeBuffAtk();
                    if(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk < 0)
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());

                        Color color;
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                        {
                            enemyStateTextList[(int)stateText.bonusAtk].color = color;
                        }
                    }
                    else
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());
                        Color color;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                        {
                            enemyStateTextList[(int)stateText.bonusAtk].color = color;
                        }
                    }
                }
            }
            // Enemy defense debuff, sharing SetBuffDeBuffDef and the enemy bonusDef label with the
            // enemy defense buff.
            if(MapListManager.Instance.s_enemyData.GetDeBuffDefTurn != 0)
            {
                MapListManager.Instance.s_enemyData.SetDeBuffDefTurnTime();

                if(MapListManager.Instance.s_enemyData.GetDeBuffDefTurn == 0)
                {
                    MapListManager.Instance.s_enemyData.SetBuffDeBuffDef();
                    if(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef < 0)
                    {
                        enemyStateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());

                        Color color;
                        if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                        {
                            enemyStateTextList[(int)stateText.bonusDef].color = color;
                        }
                    }
                    else
                    {
                        enemyStateTextList[(int)stateText.bonusDef].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());
                        Color color;
                        if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                        {
                            enemyStateTextList[(int)stateText.bonusDef].color = color;
                        }
                    }
                }
            }
            // The resist-debuff counter is only ticked. Nothing is recomputed and no label changes
            // when it reaches 0.
            if(MapListManager.Instance.s_enemyData.GetResistDeBuffTurn != 0)
            {
                MapListManager.Instance.s_enemyData.SetResistDeBuffTurnTime();
            }
            //Poison------------------------------------------------------------------------------------------------------
            if(MapListManager.Instance.s_playerState.GetIsPoison == 1)
            {
                // The count is tested against 3 before it is advanced. The turn end that finds 3
                // deals no damage; it clears the poison flag, resets the count and hides the
                // player's poison icon at battleIconList index 5. Starting from a count of 0 and
                // advancing one step per call, damage lands on three turn ends and the fourth
                // clears the poison.
                if(MapListManager.Instance.s_playerState.GetPoisonTurn == 3)
                {
                    MapListManager.Instance.s_playerState.SetIsPoison(0);
                    MapListManager.Instance.s_playerState.SetPoisonTurn(0);
                    battleIconList[5].SetActive(false);
                }
                else
                {
                    MapListManager.Instance.s_playerState.SetPoisonTurnPuls();

                    // Integer division rounds down: MaxHp 95 gives 9, and MaxHp 7 gives 0, which
                    // the clamp below raises to 1.
                    int poisondamage = MapListManager.Instance.s_playerState.GetMaxHp / 10;

                    // effectobj can still hold an earlier effect. It gets 0.4 s on screen, the
                    // edamegetext entry of damageTextList is blanked, and the effect is destroyed.
                    // Another 0.4 s then passes before the poison effect appears, so the two never
                    // show together.
                    if(effectobj != null)
                    {
                        yield return new WaitForSeconds(0.4f);

                        damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                        Destroy(effectobj);

                        yield return new WaitForSeconds(0.4f);
                        // The prefab reference is copied into effectobj only to be replaced by its
                        // clone on the next line. Assigning to effectobj leaves the PoisonEffect
                        // field itself pointing at the prefab.
                        effectobj = PoisonEffect;
                        effectobj = Instantiate(effectobj);
                        // Parented to the player's buff effect area. The enemy poison block uses
                        // battleEbuffEffectArea here, which is the only difference in placement
                        // between the two.
                        effectobj.transform.SetParent(battleBuffEffectArea.transform);
                        // effectAnim is pointed at the new clone's Animator, replacing the
                        // reference taken from any earlier effect.
                        effectAnim = effectobj.GetComponent<Animator>();

            
                        // The effect sits at the area's anchor and only the depth is set.
                        effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                    }
                    else
                    {
                        // With no effect present, the poison effect is spawned at once and both
                        // 0.4 s waits are skipped. The setup is otherwise the same as in the
                        // branch above.
                        effectobj = PoisonEffect;
                        effectobj = Instantiate(effectobj);
                        effectobj.transform.SetParent(battleBuffEffectArea.transform);
                        effectAnim = effectobj.GetComponent<Animator>();

            
                        effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                    }

                    // The clamp guarantees at least 1 damage on each poisoned turn end, however
                    // small MaxHp is.
                    if(poisondamage < 1)
                    {
                        poisondamage = 1;
                    }

                    // HP is read right after this call with no wait in between, so the defeat test
                    // sees the value HpDamagepoison leaves immediately.
                    HpDamagepoison(poisondamage, 0.5f);

                    // Only exactly 0 counts as defeat here. A loss ends the coroutine at once,
                    // skipping enemy poison, stun, the enemy's automatic effects and HealAp. The
                    // one-second wait keeps the poison effect visible before battleflag is raised.
                    if(MapListManager.Instance.s_playerState.GetNowHp == 0)
                    {
                        next_state = State.Lose;
                        yield return new WaitForSeconds(1.0f);
                        battleflag = true;
                        yield break;
                    }
                }
            }
            if(MapListManager.Instance.s_enemyData.GetIsPoison == 1)
            {
                // Same three-step rule as the player's poison, hiding the enemy's poison icon at
                // EbattleIconList index 5 instead.
                if(MapListManager.Instance.s_enemyData.GetPoisonTurn == 3)
                {
                    MapListManager.Instance.s_enemyData.SetIsPoison(0);
                    MapListManager.Instance.s_enemyData.SetPoisonTurn(0);
                    EbattleIconList[5].SetActive(false);
                }
                else
                {
                    MapListManager.Instance.s_enemyData.SetPoisonTurnPuls();

                    // Enemy poison damage depends on the difficulty value. A value of 2 uses a
                    // tenth of MaxHp and any other value uses a fifth, so an enemy with MaxHp 48
                    // loses 4 on difficulty 2 and 9 otherwise, since 48 / 5 rounds down to 9.
                    int poisondamage = 0;

                    if(MapListManager.Instance.s_date.GetGameDiffculty == 2)
                    {
                        poisondamage = MapListManager.Instance.s_enemyData.GetMaxHp / 10;
                    }
                    else
                    {
                        poisondamage = MapListManager.Instance.s_enemyData.GetMaxHp / 5;
                    }

                    // If the player's poison ran this turn, its effect is still in effectobj here.
                    // It is shown for 0.4 s, cleared and destroyed, and the enemy's poison effect
                    // appears after a further 0.4 s.
                    if(effectobj != null)
                    {
                        yield return new WaitForSeconds(0.4f);
                        damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                        Destroy(effectobj);

                        yield return new WaitForSeconds(0.4f);
                        effectobj = PoisonEffect;
                        effectobj = Instantiate(effectobj);
                        effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                        effectAnim = effectobj.GetComponent<Animator>();

            
                        effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                    }
                    else
                    {
                        effectobj = PoisonEffect;
                        effectobj = Instantiate(effectobj);
                        effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                        effectAnim = effectobj.GetComponent<Animator>();

            
                        effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                    }

                    // An enemy with MaxHp under 10 on difficulty 2, or under 5 on any other
                    // difficulty, would otherwise take 0; the clamp makes that 1.
                    if(poisondamage < 1)
                    {
                        poisondamage = 1;
                    }

                    EHpDamegePoison(poisondamage, 0.5f);

                    // An enemy killed by poison ends the turn as Victory before the player's stun
                    // is ticked and before the enemy's automatic effects or HealAp run.
                    if(MapListManager.Instance.s_enemyData.GetNowHp == 0)
                    {
                        next_state = State.Victory;
                        yield return new WaitForSeconds(1.0f);
                        battleflag = true;
                        yield break;
                    }
                }
            }
            //Stun----------------------------------------------------------------------------------------------------
            if(MapListManager.Instance.s_playerState.GetIsStunned == 1)
            {
                // Stun works as a two-step toggle. A stunned player whose stun turn flag is not 1
                // has it set to 1 on this turn end. The next turn end finds 1, clears both flags
                // and hides the stun icon at battleIconList index 6. The enemy has no stun
                // handling in this method.
                if(MapListManager.Instance.s_playerState.GetIsStunnTurn == 1)
                {
                    MapListManager.Instance.s_playerState.SetIsStunnTurn(0);
                    MapListManager.Instance.s_playerState.SetIsStunned(0);
                    battleIconList[6].SetActive(false);
                }
                else
                {
                    MapListManager.Instance.s_playerState.SetIsStunnTurn(1);
                }
            }




            //Autoヒール
            var EnemyData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemy().Find(x => x.id == MapListManager.Instance.s_enemyData.battleEnemyId);
            
            // EnemyData comes from the game database's enemy list, matched on the id stored in
            // s_enemyData.battleEnemyId. The auto fields read below are not counted down. Each
            // nonzero one fires on every turn end that reaches this point, in the fixed order
            // heal, damage, attack up, defense up, attack down, defense down.
            if(EnemyData.autoheal != 0)
            {
                //Battleeffect---------------------------------------------------------------------------
                if(effectobj != null)
                {
                    // A poison effect may still be in effectobj here. It gets 0.4 s before it is
                    // destroyed, and unlike the poison steps no second wait follows, so the heal
                    // effect appears straight after.
                    yield return new WaitForSeconds(0.4f);
                    Destroy(effectobj);
                }
                // HealEffect is cloned into the enemy's buff area, and EHpHeal receives the raw
                // autoheal value. The one-second wait keeps the heal effect up before it is
                // destroyed.
                effectobj = HealEffect;
                effectobj = Instantiate(effectobj);
                effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                EHpHeal(EnemyData.autoheal, 0.5f);
                yield return new WaitForSeconds(1.0f);
                Destroy(effectobj);
            }

            //auto追加属性攻撃--------------------------------------------------------------------------------
            if(EnemyData.autodamage != 0)
            {
                //Battleeffect---------------------------------------------------------------------------
                effectobj = Effect01;
                // The automatic damage effect goes to battleEdamegeEffectArea rather than the
                // enemy's buff area. EHpAutoDamege receives the raw autodamage value, and the
                // effect stays up for one second before it is destroyed.
                effectobj = Instantiate(effectobj);
                effectobj.transform.SetParent(battleEdamegeEffectArea.transform);
                effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);

                EHpAutoDamege(EnemyData.autodamage, 0.5f);
                yield return new WaitForSeconds(1.0f);
                Destroy(effectobj);
            }
            
            // The attack-up effect is swapped in with the same sequence poison uses when effectobj
            // is non-null: wait, blank, destroy, wait. When effectobj is null it is spawned at
            // once.
            if(EnemyData.autoatkup != 0)
            {
                if(effectobj != null)
                {
                    yield return new WaitForSeconds(0.4f);
                    damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                    Destroy(effectobj);

                    yield return new WaitForSeconds(0.4f);
                    effectobj = BuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    
            
                    effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                }
                else
                {
                    effectobj = BuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    
            
                    effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                }

                // The amount is stored through SetAutoAtk before SetAutoBuffAtk applies it, and
                // then SetBuffDeBuffAtk recomputes the bonus for the label. autoatkdown below goes
                // through the same SetAutoAtk, so each block stores its own amount right before
                // applying it.
                MapListManager.Instance.s_enemyData.SetAutoAtk(EnemyData.autoatkup);
                MapListManager.Instance.s_enemyData.SetAutoBuffAtk();

                // The label redraw follows the timed-modifier blocks above: a negative value in
                // perturnDeBuffColor, zero or positive with a "+" prefix in white.
                MapListManager.Instance.s_enemyData.SetBuffDeBuffAtk();
                if(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk < 0)
                {
                    enemyStateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());

                    Color color;
                    if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].color = color;
                    }
                }
                else
                {
                    enemyStateTextList[(int)stateText.bonusAtk].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());
                    Color color;
                    if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].color = color;
                    }
                }
            }
            // autodefup mirrors autoatkup on the defense side, through SetAutoDef, SetAutoBuffDef,
            // SetBuffDeBuffDef and the enemy bonusDef label.
            if(EnemyData.autodefup != 0)
            {
                if(effectobj != null)
                {
                    yield return new WaitForSeconds(0.4f);
                    damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                    Destroy(effectobj);

                    yield return new WaitForSeconds(0.4f);
                    effectobj = BuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    
            
                    effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                }
                else
                {
                    effectobj = BuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    
            
                    effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                }

                MapListManager.Instance.s_enemyData.SetAutoDef(EnemyData.autodefup);
                MapListManager.Instance.s_enemyData.SetAutoBuffDef();

                MapListManager.Instance.s_enemyData.SetBuffDeBuffDef();
                if(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef < 0)
                {
                    enemyStateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());

                    Color color;
                    if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                    {
                        enemyStateTextList[(int)stateText.bonusDef].color = color;
                    }
                }
                else
                {
                    enemyStateTextList[(int)stateText.bonusDef].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());
                    Color color;
                    if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                    {
                        enemyStateTextList[(int)stateText.bonusDef].color = color;
                    }
                }
            }
            // autoatkdown uses DeBuffEffect instead of BuffEffect and SetAutoDeBuffAtk instead of
            // SetAutoBuffAtk. The label shows whatever sign SetBuffDeBuffAtk leaves, so an
            // attack-down that does not push the total below 0 still shows with "+" in white.
            if(EnemyData.autoatkdown != 0)
            {
                if(effectobj != null)
                {
                    yield return new WaitForSeconds(0.4f);
                    damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                    Destroy(effectobj);

                    yield return new WaitForSeconds(0.4f);
                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    
            
                    effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                }
                else
                {
                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    
            
                    effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                }

                MapListManager.Instance.s_enemyData.SetAutoAtk(EnemyData.autoatkdown);
                MapListManager.Instance.s_enemyData.SetAutoDeBuffAtk();

                MapListManager.Instance.s_enemyData.SetBuffDeBuffAtk();
                if(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk < 0)
                {
                    enemyStateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());

                    Color color;
                    if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].color = color;
                    }
                }
                else
                {
                    enemyStateTextList[(int)stateText.bonusAtk].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());
                    Color color;
                    if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                    {
                        enemyStateTextList[(int)stateText.bonusAtk].color = color;
                    }
                }   
            }
            // Defense counterpart of autoatkdown, through SetAutoDef, SetAutoDeBuffDef,
            // SetBuffDeBuffDef and the enemy bonusDef label.
            if(EnemyData.autodefdown != 0)
            {
                if(effectobj != null)
                {
                    yield return new WaitForSeconds(0.4f);
                    damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
                    Destroy(effectobj);

                    yield return new WaitForSeconds(0.4f);
                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    
            
                    effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                }
                else
                {
                    effectobj = DeBuffEffect;
                    effectobj = Instantiate(effectobj);
                    effectobj.transform.SetParent(battleEbuffEffectArea.transform);
                    
            
                    effectobj.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -1000);
                }

                MapListManager.Instance.s_enemyData.SetAutoDef(EnemyData.autodefdown);
                MapListManager.Instance.s_enemyData.SetAutoDeBuffDef();

                MapListManager.Instance.s_enemyData.SetBuffDeBuffDef();
                if(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef < 0)
                {
                    enemyStateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());

                    Color color;
                    if (ColorUtility.TryParseHtmlString(perturnDeBuffColor, out color))
                    {
                        enemyStateTextList[(int)stateText.bonusDef].color = color;
                    }
                }
                else
                {
                    enemyStateTextList[(int)stateText.bonusDef].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());
                    Color color;
                    if (ColorUtility.TryParseHtmlString("#ffffff", out color))
                    {
                        enemyStateTextList[(int)stateText.bonusDef].color = color;
                    }
                }
            }


            // HealAp runs only on turn ends that reach this point; a loss or win by poison returns
            // earlier and skips it. Because it runs before the victory check, it also runs on the
            // turn end where the automatic effects bring the enemy to 0.
            HealAp();


            //勝利
            if(MapListManager.Instance.s_enemyData.GetNowHp == 0)
            {
                // Enemy HP is read after every automatic effect, so an enemy brought to 0 by any of
                // them produces victory here (a poison kill has ended the turn above). The
                // one-second wait leaves the last effect on screen before battleflag reports the
                // turn end as done.
                next_state = State.Victory;
                yield return new WaitForSeconds(1.0f);
                battleflag = true;
            }
            else
            {
                // Control passes back to the player whenever enemy HP is anything but 0, with the
                // same one-second pause before battleflag is raised.
                next_state = State.PlayerTurn;
                yield return new WaitForSeconds(1.0f);
                battleflag = true;
            }
        }
    }
}

/*
 * Drives the battle screen's HP, AP, food and chaos displays, and works out and applies heals,
 * poison ticks and attack damage for both the player and the enemy. Every method reads and writes
 * the shared player and enemy state held on MapListManager.Instance. The HP methods follow the
 * same order each time: read the old fill ratio, compute the new HP, store it with SetNowHp,
 * redraw the number, style and fill the popup text, then tween the bar from the old ratio to the
 * new one. The tween is kept in the shared hpgauge field. The enemy setup methods look up the
 * current enemy's record, then fill in its image, background, music, stats and the two
 * action-preview labels.
 */
using CaltaDex;
using DG.Tweening;
using Image = UnityEngine.UI.Image;
using CaltaDex.UI;

namespace Labyrinth
{
    public partial class BattleController : UIBaseObjectController
    {
        // スキル押すと呼ばれる
        public void PlayerMove()
        {
            if (selectSkillList.Count != 0 && selectSkillList.Count < 6)
            {
                var count = selectSkillList.Count - 1;
                foreach (var item in selectSkillList)
                {
                }
                var i = selectSkillList[count] - 1;
            }
        }

        // 取り消しても呼ばれる
        public void CommndCansel()
        {
            // Acts only when one to five entries are queued. With an empty list, count - 1 would
            // be -1 and every index below it would be out of range.
            if (selectSkillList.Count != 0 && selectSkillList.Count < 6)
            {
                var count = selectSkillList.Count - 1;
                // The last queued entry is used as a key into s_haveSkillList to find that skill's
                // AP cost.
                MapList.S_HaveSkillList haveSkillList = MapListManager.Instance.s_haveSkillList[selectSkillList[count]];
                // The cost is passed negated, the reverse of a consumption. The AP label is then
                // redrawn from nowAp, so it shows the value after the change.
                MapListManager.Instance.s_playerState.SetConsumptionNowAp(-haveSkillList.ap);
                apTextList[(int)apText.currentAp].SetText(MapListManager.Instance.s_playerState.nowAp.ToString());
                // Queued entries are one-based, and the skill buttons are zero-based. For example,
                // an entry of 4 re-enables skillAreaList[3].
                var i = selectSkillList[count] - 1;
                skillAreaList[i].SetInteractive(true);
                selectSkillList.Remove(count);
                // The slot at position count is the last filled action slot. It is reset to the
                // empty-skill icon from the battle directory.
                battleActionAreaList[count].SetupComponent(battledirectoryName + "icon_skill_null");
            }
        }

        // 敵のデータを取得するのと行動パターン
        public void EnemyData()
        {
            // The enemy record is found by matching its id against the battle enemy id in
            // s_enemyData. The image, background and music below all come from this record.
            Enemy enemyData = DataBaseHolder_Game.Instance.GetEnemy().Find(x => x.id.Equals(MapListManager.Instance.s_enemyData.GetBattleEnemyId));
            G_Text gText = DataBaseHolder_Game.Instance.GetG_Text().Find(x => x.id.Equals(enemyData.textid));
            // ShowEnemyActions repeats the same lookup by itself, so it can also be called on its
            // own after the action id changes.
            ShowEnemyActions();
            // The enemy's BGM is registered first and then played in a loop. The second call plays
            // whatever the first one set.
            SingletonMonoBehaviour<AudioManager>.Instance.SetBgmData_ForGame(enemyData.bgm, false);
            SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM_ForGame();

            // The generic database setup runs for the image and the cancel button before the
            // enemy-specific image and background are applied on the next lines.
            DBUtility_Labyrinth.Instance.UISetupFromDB(enemyImage, infodirectoryName, enemyImage.name, string.Empty);
            DBUtility_Labyrinth.Instance.UISetupFromDB(battleButtonCansell, infodirectoryName, battleButtonCansell.name, string.Empty, false, false);
            enemyImage.SetupComponent(battledirectoryName + enemyData.image);
            battleBgDungeonArea.SetupComponent(battledirectoryName + enemyData.bg);
            // HP and attack/defence come from the live s_enemyData, not from the static record, so
            // a battle already in progress shows its current values.
            enemyHpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_enemyData.GetNowHp.ToString());
            enemyHpTextList[(int)hpText.maxHp].SetText(MapListManager.Instance.s_enemyData.GetMaxHp.ToString());
            enemyStateTextList[(int)stateText.atk].SetText(MapListManager.Instance.s_enemyData.GetAtk.ToString());
            // The bonus attack and defence labels start empty for a new display.
            enemyStateTextList[(int)stateText.bonusAtk].SetText(string.Empty);
            enemyStateTextList[(int)stateText.def].SetText(MapListManager.Instance.s_enemyData.GetDef.ToString());
            enemyStateTextList[(int)stateText.bonusDef].SetText(string.Empty);
        }

        /// <summary>
        /// Fills the two enemy action labels from the enemy's numbered action fields, using the
        /// current action id N in 1 to 10. Label [1] gets action N and label [0] gets action N+1,
        /// wrapping from 10 back to 1. For example, id 3 shows action3 in [1] and action4 in [0].
        /// An action field of 0 means no action, and its label is cleared. An id outside 1 to 10
        /// matches no branch and leaves both labels unchanged.
        /// </summary>
        public void ShowEnemyActions()
        {
            Enemy enemyData = DataBaseHolder_Game.Instance.GetEnemy().Find(x => x.id.Equals(MapListManager.Instance.s_enemyData.GetBattleEnemyId));
            // Each branch below repeats the same two steps with the action fields shifted by one.
            if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 1)
            {
                // A zero action id is treated as empty rather than looked up, so the label shows
                // nothing.
                if (enemyData.action1 != 0)
                {
                    // The action's display name comes from the EnemyAction table, matched by the
                    // id stored in the enemy record.
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action1));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                if (enemyData.action2 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action2));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 2)
            {
                if (enemyData.action2 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action2));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                if (enemyData.action3 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action3));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 3)
            {
                if (enemyData.action3 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action3));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                if (enemyData.action4 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action4));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 4)
            {
                if (enemyData.action4 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action4));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                if (enemyData.action5 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action5));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 5)
            {
                if (enemyData.action5 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action5));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                if (enemyData.action6 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action6));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 6)
            {
                if (enemyData.action6 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action6));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                if (enemyData.action7 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action7));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 7)
            {
                if (enemyData.action7 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action7));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                if (enemyData.action8 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action8));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 8)
            {
                if (enemyData.action8 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action8));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                if (enemyData.action9 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action9));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 9)
            {
                if (enemyData.action9 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action9));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                if (enemyData.action10 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action10));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
            else if (MapListManager.Instance.s_enemyData.GetEnemyActionId == 10)
            {
                // The last id wraps around. Label [1] shows action10 and label [0] goes back to
                // action1.
                if (enemyData.action10 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action10));
                    battleEnemyActionTextList[1].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[1].SetText(string.Empty);
                }

                // Wrap-around case: action1 is shown as the action that follows action10.
                if (enemyData.action1 != 0)
                {
                    EnemyAction enemyAction = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id.Equals(enemyData.action1));
                    battleEnemyActionTextList[0].SetText(enemyAction.name);
                }
                else
                {
                    battleEnemyActionTextList[0].SetText(string.Empty);
                }
            }
        }

        // プレイヤーのHPが減ったとき
        public void HPDown(float current, int max)
        {
            // current is a float, so the division is done in floating point. For example, 30 of
            // 120 gives 0.25. Unity's Image clamps fillAmount to the range 0 to 1.
            infoHpBer.GetComponent<Image>().fillAmount = current / max;
        }

        // 敵のHPが減ったとき
        public void EHPDown(float current, int max)
        {
            // Same ratio as HPDown, shown on the enemy's HP bar. For example, 45 of 60 gives 0.75.
            enemyHpBer.GetComponent<Image>().fillAmount = current / max;
        }

        // プレイヤーのAPが減ったとき
        public void FoodDown(float current, int max)
        {
            // Same ratio as HPDown, applied to the food gauge image.
            infoFoodGaugeBar.GetComponent<Image>().fillAmount = current / max;
        }

        // プレイヤーのカオスが減ったとき
        public void ChaosDown(float current, int max)
        {
            // Same ratio as HPDown, applied to the chaos gauge image.
            chaosGaugeBar.GetComponent<Image>().fillAmount = current / max;
        }

        // プレイヤーのHPが回復
        public void HpHeal(float amount, float time = 0.5f)
        {
            // The old ratio is read before SetNowHp changes the HP, so the tween starts from where
            // the bar stood before the heal.
            float beforehp = (float)MapListManager.Instance.s_playerState.GetNowHp / (float)MapListManager.Instance.s_playerState.GetMaxHp;
            // SetNowHp caps the stored HP at max HP, but the fill target is not capped. For
            // example, 95 + 10 on a max of 100 stores 100 and gives a fill target of 1.05.
            var nowhp = MapListManager.Instance.s_playerState.GetNowHp + amount;
            float afterhp = nowhp / (float)MapListManager.Instance.s_playerState.GetMaxHp;
            // The fractional part of amount is dropped when it is stored, but the popup text shows
            // it unrounded. For example, a heal of 2.5 stores +2 and shows "2.5".
            MapListManager.Instance.s_playerState.SetNowHp((int)nowhp);
            hpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_playerState.GetNowHp.ToString());
            // The green styling is applied to the player's popup text. The same text object gets
            // orange styling in the damage methods, so each call sets the colour again.
            DBUtility_Labyrinth.Instance.UISetupFromDBGreen(damageTextList[(int)damageText.damegetext], damageTextList[(int)damageText.damegetext].name);
            damageTextList[(int)damageText.damegetext].SetText(amount.ToString());
            // The bar is animated from the old ratio to the new one over time seconds. The tween
            // is stored in hpgauge, replacing the one it held before.
            hpgauge = DOTween.To(() => beforehp, (float x) =>
            {
                infoHpBer.GetComponent<Image>().fillAmount = x;
            }, afterhp, time);
        }

        // 敵のHPが回復
        public void EHpHeal(float amount, float time = 0.5f)
        {
            // Mirrors HpHeal for the enemy. For example, 40 of 80 healed by 20 goes from a fill of
            // 0.5 to 0.75.
            float beforeehp = (float)MapListManager.Instance.s_enemyData.GetNowHp / (float)MapListManager.Instance.s_enemyData.GetMaxHp;
            var nowehp = MapListManager.Instance.s_enemyData.GetNowHp + amount;
            float afterehp = nowehp / (float)MapListManager.Instance.s_enemyData.GetMaxHp;
            // Casting to int truncates the float sum. A heal of 7.9 on 40 stores 47.
            MapListManager.Instance.s_enemyData.SetNowHp((int)nowehp);
            enemyHpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_enemyData.GetNowHp.ToString());
            DBUtility_Labyrinth.Instance.UISetupFromDBGreen(damageTextList[(int)damageText.edamegetext], damageTextList[(int)damageText.edamegetext].name);
            // The popup shows amount as given, not the change actually stored.
            damageTextList[(int)damageText.edamegetext].SetText(amount.ToString());
            hpgauge = DOTween.To(() => beforeehp, (float x) =>
            {
                enemyHpBer.GetComponent<Image>().fillAmount = x;
            }, afterehp, time);
        }


        // player受けるダメージ計算
        public void HpDamage(float skilldamage, EnemyAction enemyAction, float time = 0.5f)
        {
            // Player damage comes from the enemy's attack plus its buff/debuff, scaled by the
            // skill percentage and any charge. The player's defence is then subtracted unless the
            // action ignores defence.
            float damage = 0;
            int def = 0;
            int totaldamage = 0;
            int totaldef = 0;

            {
                // A nonzero charge multiplies the hit as a percentage. For example, atk 50 plus
                // buff 10, charge 150 and skill 120 gives 60 * 1.5 * 1.2 = 108.
                if (MapListManager.Instance.s_enemyData.GetChage != 0)
                {
                    damage = (MapListManager.Instance.s_enemyData.GetAtk + MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk) * (MapListManager.Instance.s_enemyData.GetChage / 100f) * (skilldamage / 100);
                    // The charge is spent on this one hit, and its enemy status icon is hidden.
                    MapListManager.Instance.s_enemyData.SetChage(0);
                    EbattleIconList[0].SetActive(false);
                }
                else
                {
                    damage = (MapListManager.Instance.s_enemyData.GetAtk + MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk) * (skilldamage / 100);
                }

                // Truncation toward zero happens before defence is subtracted. For example, 108.9
                // becomes 108.
                totaldamage = (int)damage;

                // When ignoredef is nonzero, both the defence and the minimum of 1 are skipped. A
                // raw 0.8 then deals 0.
                if (enemyAction.ignoredef == 0)
                {
                    if (MapListManager.Instance.s_playerState.GetDefend == 0)
                    {
                        // Outside the defend state, defence is base defence plus buff/debuff.
                        // Defending adds GetDefendValue on top.
                        totaldef = MapListManager.Instance.s_playerState.GetDefP + MapListManager.Instance.s_playerState.GetBuffDeBuffDef;
                    }
                    else
                    {
                        totaldef = MapListManager.Instance.s_playerState.GetDefP + MapListManager.Instance.s_playerState.GetBuffDeBuffDef + MapListManager.Instance.s_playerState.GetDefendValue;
                    }

                    // A net negative defence from debuffs is treated as zero, so it never raises
                    // the damage.
                    if (totaldef < 0)
                    {
                        totaldef = 0;
                    }

                    totaldamage -= totaldef;

                    // A hit that is not defence-ignoring always deals at least 1. For example, 108
                    // against defence 130 deals 1.
                    if (totaldamage < 1)
                    {
                        totaldamage = 1;
                    }
                }
            }
            float beforehp = (float)MapListManager.Instance.s_playerState.GetNowHp / (float)MapListManager.Instance.s_playerState.GetMaxHp;
            // Nothing here stops the result from going below zero. The raw difference is passed to
            // SetNowHp.
            int nowhp = MapListManager.Instance.s_playerState.GetNowHp - totaldamage;
            float afterhp = (float)(nowhp) / (float)MapListManager.Instance.s_playerState.GetMaxHp;
            MapListManager.Instance.s_playerState.SetNowHp(nowhp);
            hpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_playerState.GetNowHp.ToString());
            // The orange styling marks this popup as damage, unlike the green heal popup on the
            // same text object.
            DBUtility_Labyrinth.Instance.UISetupFromDBOrange(damageTextList[(int)damageText.damegetext], damageTextList[(int)damageText.damegetext].name);
            damageTextList[(int)damageText.damegetext].SetText(totaldamage.ToString());
            hpgauge = DOTween.To(() => beforehp, (float x) =>
            {
                infoHpBer.GetComponent<Image>().fillAmount = x;
            }, afterhp, time);
        }

        // playerの状態異常の毒
        public void HpDamagepoison(float skilldamage, float time = 0.5f)
        {
            // A poison tick subtracts skilldamage directly, with no attack, charge or defence
            // involved and no minimum of 1.
            float beforehp = (float)MapListManager.Instance.s_playerState.GetNowHp / (float)MapListManager.Instance.s_playerState.GetMaxHp;
            var nowhp = MapListManager.Instance.s_playerState.GetNowHp - skilldamage;
            float afterhp = nowhp / (float)MapListManager.Instance.s_playerState.GetMaxHp;
            // The cast truncates toward zero. For example, 40 - 2.5 = 37.5 stores 37, while the
            // bar targets 37.5 / max.
            MapListManager.Instance.s_playerState.SetNowHp((int)nowhp);
            hpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_playerState.GetNowHp.ToString());
            DBUtility_Labyrinth.Instance.UISetupFromDBOrange(damageTextList[(int)damageText.damegetext], damageTextList[(int)damageText.damegetext].name);
            damageTextList[(int)damageText.damegetext].SetText(skilldamage.ToString());
            hpgauge = DOTween.To(() => beforehp, (float x) =>
            {
                infoHpBer.GetComponent<Image>().fillAmount = x;
            }, afterhp, time);
        }

        // enemyの状態異常の毒
        public void EHpDamegePoison(float skilldamage, float time = 0.5f)
        {
            // Mirrors HpDamagepoison for the enemy, using the enemy HP bar and the enemy popup
            // slot.
            float beforeehp = (float)MapListManager.Instance.s_enemyData.GetNowHp / (float)MapListManager.Instance.s_enemyData.GetMaxHp;
            var noweehp = MapListManager.Instance.s_enemyData.GetNowHp - skilldamage;
            float afterehp = noweehp / (float)MapListManager.Instance.s_enemyData.GetMaxHp;
            // Truncation as in the player version. For example, 20 - 0.5 stores 19.
            MapListManager.Instance.s_enemyData.SetNowHp((int)noweehp);
            enemyHpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_enemyData.GetNowHp.ToString());
            DBUtility_Labyrinth.Instance.UISetupFromDBOrange(damageTextList[(int)damageText.edamegetext], damageTextList[(int)damageText.edamegetext].name);
            damageTextList[(int)damageText.edamegetext].SetText(skilldamage.ToString());
            hpgauge = DOTween.To(() => beforeehp, (float x) =>
            {
                enemyHpBer.GetComponent<Image>().fillAmount = x;
            }, afterehp, time);
        }

        // enemyのdamerg
        public void EHpDamege(float skilldamage, Skill skill, float time = 0.5f)
        {
            // Enemy damage follows one of two routes. The physical route works from the player's
            // attack, while the magic route works from the chaos gauge. Both routes end with a
            // minimum of 1 and then the shared HP update.
            float damage = 0;
            int deBuffDef = 0;
            int totaldamage = 0;
            int def = 0;

            // A skill whose magicdamage is 0 takes the physical route.
            if (skill.magicdamage == 0)
            {
                // With no attack-buff turns left, GetBuffDeBuffAtk is added to the attack. The
                // else branch adds GetBuffAtk instead.
                if (MapListManager.Instance.s_playerState.GetBuffAtkTurn == 0)
                {
                    if (MapListManager.Instance.s_playerState.GetChage != 0)
                    {
                        // 攻撃アップパッシブ + バフデバフ系 * チャージ状態ボーナス * スキル倍率
                        damage = ((float)MapListManager.Instance.s_playerState.GetAtkP + (float)MapListManager.Instance.s_playerState.GetBuffDeBuffAtk) * (MapListManager.Instance.s_playerState.GetChage / 100f) * (skilldamage / 100);
                        MapListManager.Instance.s_playerState.SetChage(0);
                        battleIconList[0].SetActive(false);
                        // A nonzero enemydebuff multiplies the damage directly, not as a
                        // percentage. It applies here when the enemy has any defence-debuff,
                        // attack-debuff or resist-debuff turns left. For example, 108 * 2 = 216.
                        if (skill.enemydebuff != 0)
                        {
                            if (MapListManager.Instance.s_enemyData.GetDeBuffDefTurn != 0 || MapListManager.Instance.s_enemyData.GetDeBuffAtkTurn != 0 || MapListManager.Instance.s_enemyData.GetResistDeBuffTurn != 0)
                            {
                                damage *= skill.enemydebuff;
                            }
                        }

                        // Against a poisoned enemy, a nonzero enemypoison multiplies the damage.
                        // This comes after the debuff factor, so both can stack. For example, 216
                        // * 1.5 = 324.
                        if (MapListManager.Instance.s_enemyData.GetIsPoison != 0)
                        {
                            if (skill.enemypoison != 0)
                            {
                                damage *= skill.enemypoison;
                            }
                        }
                    }
                    else
                    {
                        // Without a charge the hit is (atk + buff/debuff) * skill%. For example,
                        // (40 + 5) * 1.2 = 54.
                        damage = ((float)MapListManager.Instance.s_playerState.GetAtkP + (float)MapListManager.Instance.s_playerState.GetBuffDeBuffAtk) * (skilldamage / 100);

                        // In this branch the debuff factor needs defence-debuff turns on the
                        // enemy.
                        if (MapListManager.Instance.s_enemyData.GetDeBuffDefTurn != 0)
                        {
                            if (skill.enemydebuff != 0)
                            {
                                damage *= skill.enemydebuff;
                            }
                        }

                        if (MapListManager.Instance.s_enemyData.GetIsPoison != 0)
                        {
                            if (skill.enemypoison != 0)
                            {
                                damage *= skill.enemypoison;
                            }
                        }
                    }

                    // When both the defence debuff and the defence buff are nonzero, deBuffDef
                    // stays 0 and only base defence counts later. For example, debuff -5 and buff
                    // 5 give def = GetDef.
                    if (MapListManager.Instance.s_enemyData.GetDeBuffDef != 0 && MapListManager.Instance.s_enemyData.GetBuffDef != 0)
                    {
                        totaldamage = (int)damage;
                    }
                    else if (MapListManager.Instance.s_enemyData.GetDeBuffDef != 0 || MapListManager.Instance.s_enemyData.GetBuffDef != 0)
                    {
                        // When exactly one of them is nonzero, the sum equals that one value, and
                        // it is added to base defence below.
                        deBuffDef = MapListManager.Instance.s_enemyData.GetDeBuffDef + MapListManager.Instance.s_enemyData.GetBuffDef;
                    }
                    else
                    {
                        totaldamage = (int)damage;
                    }

                    // When the skill ignores defence, the damage is just the truncated value. The
                    // minimum of 1 further down still applies.
                    if (skill.ignoredef == 0)
                    {
                        if (deBuffDef == 0)
                        {
                            def = MapListManager.Instance.s_enemyData.GetDef;
                        }
                        else
                        {
                            def = MapListManager.Instance.s_enemyData.GetDef + deBuffDef;
                        }

                        if (MapListManager.Instance.s_enemyData.GetDefend != 0)
                        {
                            // A defending enemy has its whole defence doubled, modifiers included.
                            // For example, base 10 with debuff -4 gives 6, doubled to 12.
                            def *= 2;
                        }

                        // A negative defence is treated as zero, so debuffs can at most remove
                        // defence, never add damage.
                        if (def < 0)
                        {
                            def = 0;
                        }

                        // The result can fall below 1. The shared floor further down raises it.
                        totaldamage = (int)damage - def;
                    }
                    else
                    {
                        totaldamage = (int)damage;
                    }
                }
                else
                {
                    // Branch taken while the player has attack-buff turns running. GetBuffAtk is
                    // used in place of GetBuffDeBuffAtk. The charge is spent as in the other
                    // branch.
                    if (MapListManager.Instance.s_playerState.GetChage != 0)
                    {
                        damage = ((float)MapListManager.Instance.s_playerState.GetAtkP + (float)MapListManager.Instance.s_playerState.GetBuffAtk) * (MapListManager.Instance.s_playerState.GetChage / 100f) * (skilldamage / 100);
                        MapListManager.Instance.s_playerState.SetChage(0);
                        battleIconList[0].SetActive(false);

                        // In the buffed branch, the debuff factor depends on defence-debuff turns
                        // only.
                        if (MapListManager.Instance.s_enemyData.GetDeBuffDefTurn != 0)
                        {
                            if (skill.enemydebuff != 0)
                            {
                                damage *= skill.enemydebuff;
                            }
                        }

                        if (MapListManager.Instance.s_enemyData.GetIsPoison != 0)
                        {
                            if (skill.enemypoison != 0)
                            {
                                damage *= skill.enemypoison;
                            }
                        }
                    }
                    else
                    {
                        damage = ((float)MapListManager.Instance.s_playerState.GetAtkP + (float)MapListManager.Instance.s_playerState.GetBuffAtk) * (skilldamage / 100);

                        if (MapListManager.Instance.s_enemyData.GetDeBuffDefTurn != 0)
                        {
                            if (skill.enemydebuff != 0)
                            {
                                damage *= skill.enemydebuff;
                            }
                        }

                        if (MapListManager.Instance.s_enemyData.GetIsPoison != 0)
                        {
                            if (skill.enemypoison != 0)
                            {
                                damage *= skill.enemypoison;
                            }
                        }
                    }

                    // The same rule as the unbuffed branch applies: when both modifiers are set,
                    // neither is added.
                    if (MapListManager.Instance.s_enemyData.GetDeBuffDef != 0 && MapListManager.Instance.s_enemyData.GetBuffDef != 0)
                    {
                        totaldamage = (int)damage;
                    }
                    else
                    {
                        if (MapListManager.Instance.s_enemyData.GetDeBuffDef != 0 || MapListManager.Instance.s_enemyData.GetBuffDef != 0)
                        {
                            // The debuff is stored negative, so both are added as they stand, as
                            // in the other branch.
                            deBuffDef = MapListManager.Instance.s_enemyData.GetDeBuffDef + MapListManager.Instance.s_enemyData.GetBuffDef;
                        }

                        totaldamage = (int)damage;
                    }

                    if (skill.ignoredef == 0)
                    {
                        if (deBuffDef == 0)
                        {
                            def = MapListManager.Instance.s_enemyData.GetDef;
                        }
                        else
                        {
                            def = MapListManager.Instance.s_enemyData.GetDef + deBuffDef;
                        }

                        if (MapListManager.Instance.s_enemyData.GetDefend != 0)
                        {
                            def *= 2;
                        }
                        // The defence here is subtracted as computed, with no clamp at zero first.
                        totaldamage = (int)damage - def;
                    }
                    else
                    {
                        totaldamage = (int)damage;
                    }
                }
            }
            else
            {
                // 魔法系の攻撃
                totaldamage = (int)(MapListManager.Instance.s_playerState.GetChaosGauge * (skill.damage / 100f));

                // For magic, ignoring defence depends on the player's GetIgnoreDef, not on the
                // skill. Base defence is doubled when the enemy is defending, and defence buffs
                // and debuffs are not applied. For example, 120 - 40 = 80.
                if (MapListManager.Instance.s_playerState.GetIgnoreDef == 0)
                {
                    def = MapListManager.Instance.s_enemyData.GetDef;

                    if (MapListManager.Instance.s_enemyData.GetDefend != 0)
                    {
                        def *= 2;
                    }

                    totaldamage -= def;
                }

            }

            // Every route ends here, including defence-ignoring and magic hits, so the enemy
            // always loses at least 1 HP per call.
            if (totaldamage < 1)
            {
                totaldamage = 1;
            }

            // The enemy's defense flag and defend value are cleared after the damage is worked
            // out, so the reset cannot change this hit's numbers. The matching icon is hidden.
            if (MapListManager.Instance.s_enemyData.GetIsDefense == 1)
            {
                MapListManager.Instance.s_enemyData.SetIsDefense(0);
                MapListManager.Instance.s_enemyData.SetDefendValue(0);
                EbattleIconList[1].SetActive(false);
            }

            // The old ratio is read before SetNowHp, so the tween starts from the bar's position
            // before the hit.
            float nowbehp = (float)MapListManager.Instance.s_enemyData.GetNowHp / (float)MapListManager.Instance.s_enemyData.GetMaxHp;
            // Integer subtraction can go below zero when the damage is larger than the remaining
            // HP. The raw value is what reaches SetNowHp.
            int nowhep = MapListManager.Instance.s_enemyData.GetNowHp - totaldamage;
            float afterehp = (float)(nowhep) / (float)MapListManager.Instance.s_enemyData.GetMaxHp;
            MapListManager.Instance.s_enemyData.SetNowHp(nowhep);
            enemyHpTextList[(int)hpText.currentHp].SetText(MapListManager.Instance.s_enemyData.GetNowHp.ToString());
            DBUtility_Labyrinth.Instance.UISetupFromDBOrange(damageTextList[(int)damageText.edamegetext], damageTextList[(int)damageText.edamegetext].name);
            // The popup shows the final damage after defence and the minimum of 1, not the raw
            // attack value.
            damageTextList[(int)damageText.edamegetext].SetText(totaldamage.ToString());
            // The enemy bar is animated from the old ratio to the new one over time seconds. The
            // tween replaces the one held in hpgauge.
            hpgauge = DOTween.To(() => nowbehp, (float x) =>
            {
                enemyHpBer.GetComponent<Image>().fillAmount = x;
            }, afterehp, time);
        }
    }
}

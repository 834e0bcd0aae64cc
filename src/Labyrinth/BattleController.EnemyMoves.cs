/*
 * Plays one enemy action as a Unity coroutine. It looks up an action record by id and runs every
 * effect whose field is nonzero, in a fixed order: attack buff, defense buff, attack debuff,
 * defense debuff, damage, poison, stun, hunger damage, heal, charge and defend. Stats for both
 * sides live in shared MapListManager state, and results appear as spawned effect prefabs, sound
 * effects and text updates. Consecutive effects hand off through the shared effectobj field,
 * usually by waiting, destroying the old object and waiting again. The final block sets next_state
 * and battleflag for the battle loop, while PLayerTurnC shows the player-turn banner and moves to
 * the command state.
 */
using System.Collections;
using CaltaDex;
using CaltaDex.UI;
using UnityEngine;

namespace Labyrinth
{
	public partial class BattleController : UIBaseObjectController
	{
		/// <summary>
		/// The caller is expected to run this with StartCoroutine, because the 0.4 second waits
		/// between effects exist only as yields. The id is expected to match a record in the enemy
		/// action table. Because each effect is gated on its own field being nonzero, one record
		/// can combine several effects, such as damage plus drain or a buff plus charge.
		/// </summary>
		public IEnumerator EnemyAction(int id)
		{
			EnemyAction enemyAction = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemyAction().Find((EnemyAction x) => x.id == id);
			// atkbuff is a percentage multiplier on the enemy's attack, so 150 means ×1.5.
			if (enemyAction.atkbuff != 0)
			{
				// SeSetUp_ForGame loads the named clip into channel 0, and PlaySE then plays that
				// channel. Every sound in this method uses this two-call pair.
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				// Unity's overloaded null check also treats a destroyed object as null. When an
				// earlier effect is still alive, it gets 0.4 seconds to show, the enemy-side
				// damage text is cleared, the object is destroyed, and another 0.4 seconds pass
				// before the buff effect appears, so the two animations never overlap.
				if (this.effectobj != null)
				{
					yield return new WaitForSeconds(0.4f);
					this.damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
					UnityEngine.Object.Destroy(this.effectobj);
					yield return new WaitForSeconds(0.4f);
					// effectobj briefly holds the prefab and is then replaced by its instance.
					// After the next line, effectobj always points at the live copy that later
					// steps destroy.
					this.effectobj = this.BuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleEbuffEffectArea.transform);
					this.effectAnim = this.effectobj.GetComponent<Animator>();
					// z of -1000 keeps the effect in front of the rest of the battle UI inside its
					// parent area.
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				}
				else
				{
					this.effectobj = this.BuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleEbuffEffectArea.transform);
					this.effectAnim = this.effectobj.GetComponent<Animator>();
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				}
				float atk = 0f;
				// Worked example: atkbuff 150 gives atk 1.5. With enemy attack 20, atknow is 30
				// and atkChange is +10. The (int) cast truncates, so attack 15 at ×1.3 gives 19.5,
				// then 19, for a change of +4.
				atk = (float)enemyAction.atkbuff / 100f;
				float atknow = (float)MapListManager.Instance.s_enemyData.GetAtk * atk;
				int atkChange = (int)atknow - MapListManager.Instance.s_enemyData.GetAtk;
				// A buff never stores zero or a loss. With atkbuff 100 and attack 7, the change 7
				// - 7 = 0 becomes 1. With atkbuff 80 and attack 20, the change 16 - 20 = -4 also
				// becomes 1.
				if (atkChange <= 0)
				{
					atkChange = 1;
				}
				MapListManager.Instance.s_enemyData.SetBuffAtkMagnification(atk);
				MapListManager.Instance.s_enemyData.SetBuffAtk(atkChange);
				MapListManager.Instance.s_enemyData.SetBuffAtkTurn(enemyAction.turn);
				// The displayed total is read back from GetBuffDeBuffAtk after this call. The text
				// therefore reflects whatever the enemy data holds once the magnification, amount
				// and turn count are stored.
				MapListManager.Instance.s_enemyData.SetBuffDeBuffAtk();
				// A negative total already carries its minus sign from ToString and is tinted
				// perturnDeBuffColor. Zero or above gets a "+" prefix and white text. If the
				// colour string fails to parse, the text keeps its previous colour.
				if (MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk < 0)
				{
					this.enemyStateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());
					Color color = default(Color);
					if (ColorUtility.TryParseHtmlString(this.perturnDeBuffColor, out color))
					{
						this.enemyStateTextList[(int)stateText.bonusAtk].color = color;
					}
				}
				else
				{
					this.enemyStateTextList[(int)stateText.bonusAtk].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffAtk.ToString());
					Color color2 = default(Color);
					if (ColorUtility.TryParseHtmlString("#ffffff", out color2))
					{
						this.enemyStateTextList[(int)stateText.bonusAtk].color = color2;
					}
				}
			}
			if (enemyAction.defbuff != 0)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				if (this.effectobj != null)
				{
					yield return new WaitForSeconds(0.4f);
					this.damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
					UnityEngine.Object.Destroy(this.effectobj);
					yield return new WaitForSeconds(0.4f);
					this.effectobj = this.BuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleEbuffEffectArea.transform);
					this.effectAnim = this.effectobj.GetComponent<Animator>();
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				}
				else
				{
					this.effectobj = this.BuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleEbuffEffectArea.transform);
					this.effectAnim = this.effectobj.GetComponent<Animator>();
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				}
				float def = 0f;
				// Same scaling as the attack buff, but the change is not clamped. defbuff 120 on
				// defense 10 stores +2, and defbuff 50 on defense 10 stores -5, which then shows
				// in the debuff colour.
				def = (float)enemyAction.defbuff / 100f;
				float defnow = (float)MapListManager.Instance.s_enemyData.GetDef * def;
				int defChange = (int)defnow - MapListManager.Instance.s_enemyData.GetDef;
				MapListManager.Instance.s_enemyData.SetBuffDefMagnification(def);
				MapListManager.Instance.s_enemyData.SetBuffDef(defChange);
				MapListManager.Instance.s_enemyData.SetBuffDefTurn(enemyAction.turn);
				MapListManager.Instance.s_enemyData.SetBuffDeBuffDef();
				if (MapListManager.Instance.s_enemyData.GetBuffDeBuffDef < 0)
				{
					this.enemyStateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());
					Color color3 = default(Color);
					if (ColorUtility.TryParseHtmlString(this.perturnDeBuffColor, out color3))
					{
						this.enemyStateTextList[(int)stateText.bonusDef].color = color3;
					}
				}
				else
				{
					this.enemyStateTextList[(int)stateText.bonusDef].SetText("+" + MapListManager.Instance.s_enemyData.GetBuffDeBuffDef.ToString());
					Color color4 = default(Color);
					if (ColorUtility.TryParseHtmlString("#ffffff", out color4))
					{
						this.enemyStateTextList[(int)stateText.bonusDef].color = color4;
					}
				}
			}
			// Attack debuff targets the player. Its sound plays only after the previous effect is
			// cleared, and its effect goes in battleBuffEffectArea, the area used for player-side
			// effects here, instead of the enemy's battleEbuffEffectArea.
			if (enemyAction.atkdebuff != 0)
			{
				if (this.effectobj != null)
				{
					yield return new WaitForSeconds(0.4f);
					this.damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
					UnityEngine.Object.Destroy(this.effectobj);
					yield return new WaitForSeconds(0.4f);
					SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_debuff", 0);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
					this.effectobj = this.DeBuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleBuffEffectArea.transform);
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				}
				else
				{
					SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_debuff", 0);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
					this.effectobj = this.DeBuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleBuffEffectArea.transform);
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				}
				Enemy enemyData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemy().Find((Enemy x) => x.id == MapListManager.Instance.s_enemyData.battleEnemyId);
				// The hit check reads GetDeBuffFlg from shared date state right after
				// Probability(0f). When the flag is false, no stat changes and "miss" shows on the
				// player-side damage text instead.
				Probability(0f);
				if (MapListManager.Instance.s_date.GetDeBuffFlg)
				{
					float atk = 0f;
					// Worked example: atkdebuff 80 gives ×0.8. With player attack 25, atknow is 20
					// and -5 is stored as the debuff amount, along with the multiplier and
					// enemyAction.turn as its duration.
					atk = (float)enemyAction.atkdebuff / 100f;
					float atknow = (float)MapListManager.Instance.s_playerState.GetAtkP * atk;
					int atkChange = (int)atknow - MapListManager.Instance.s_playerState.GetAtkP;
					MapListManager.Instance.s_playerState.SetBuffAtkMagnification(atk);
					MapListManager.Instance.s_playerState.SetDeBuffatk(atkChange);
					MapListManager.Instance.s_playerState.SetDeBuffAtkTurn(enemyAction.turn);
					MapListManager.Instance.s_playerState.SetBuffDeBuffAtk();
					// Unlike the enemy side, neither branch adds a "+" prefix. Only the colour
					// differs, with perturnDeBuffColor below zero and white otherwise.
					if (MapListManager.Instance.s_playerState.GetBuffDeBuffAtk < 0)
					{
						this.stateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffAtk.ToString());
						Color color5 = default(Color);
						if (ColorUtility.TryParseHtmlString(this.perturnDeBuffColor, out color5))
						{
							this.stateTextList[(int)stateText.bonusAtk].color = color5;
						}
					}
					else
					{
						this.stateTextList[(int)stateText.bonusAtk].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffAtk.ToString());
						Color color6 = default(Color);
						if (ColorUtility.TryParseHtmlString("#ffffff", out color6))
						{
							this.stateTextList[(int)stateText.bonusAtk].color = color6;
						}
					}
				}
				else
				{
					// The "miss" text swaps in a font material found through the font setting
					// keyed by the text object's name, loaded from Resources at "FontAssets/" plus
					// that setting's preset name.
					G_FontSetting g_FontSetting = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_FontSetting(this.damageTextList[(int)damageText.damegetext].name);
					Material fontMaterial = Resources.Load<Material>("FontAssets/" + g_FontSetting.materialpreset);
					this.damageTextList[(int)damageText.damegetext].fontMaterial = fontMaterial;
					this.damageTextList[(int)damageText.damegetext].SetText("miss");
				}
			}
			// Defense debuff mirrors the attack debuff, except that its sound plays only when the
			// debuff lands, inside the GetDeBuffFlg branch.
			if (enemyAction.defdebuff != 0)
			{
				if (this.effectobj != null)
				{
					yield return new WaitForSeconds(0.4f);
					this.damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
					UnityEngine.Object.Destroy(this.effectobj);
					yield return new WaitForSeconds(0.4f);
					this.effectobj = this.DeBuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleBuffEffectArea.transform);
					this.effectAnim = this.effectobj.GetComponent<Animator>();
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				}
				else
				{
					this.effectobj = this.DeBuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleBuffEffectArea.transform);
					this.effectAnim = this.effectobj.GetComponent<Animator>();
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				}
				Enemy enemyData = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetEnemy().Find((Enemy x) => x.id == MapListManager.Instance.s_enemyData.battleEnemyId);
				Probability(0f);
				if (MapListManager.Instance.s_date.GetDeBuffFlg)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_debuff", 0);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
					float def = 0f;
					// Worked example: defdebuff 50 on player defense 12 gives 6, so -6 is stored.
					def = (float)enemyAction.defdebuff / 100f;
					float defnow = (float)MapListManager.Instance.s_playerState.GetDefP * def;
					int defChange = (int)defnow - MapListManager.Instance.s_playerState.GetDefP;
					MapListManager.Instance.s_playerState.SetBuffDefMagnification(def);
					MapListManager.Instance.s_playerState.SetDeBuffdef(defChange);
					MapListManager.Instance.s_playerState.SetDeBuffDefTurn(enemyAction.turn);
					MapListManager.Instance.s_playerState.SetBuffDeBuffDef();
					if (MapListManager.Instance.s_playerState.GetBuffDeBuffDef < 0)
					{
						this.stateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffDef.ToString());
						Color color7 = default(Color);
						if (ColorUtility.TryParseHtmlString(this.perturnDeBuffColor, out color7))
						{
							this.stateTextList[(int)stateText.bonusDef].color = color7;
						}
					}
					else
					{
						this.stateTextList[(int)stateText.bonusDef].SetText(MapListManager.Instance.s_playerState.GetBuffDeBuffDef.ToString());
						Color color8 = default(Color);
						if (ColorUtility.TryParseHtmlString("#ffffff", out color8))
						{
							this.stateTextList[(int)stateText.bonusDef].color = color8;
						}
					}
				}
				else
				{
					G_FontSetting g_FontSetting2 = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_FontSetting(this.damageTextList[(int)damageText.damegetext].name);
					Material fontMaterial2 = Resources.Load<Material>("FontAssets/" + g_FontSetting2.materialpreset);
					this.damageTextList[(int)damageText.damegetext].fontMaterial = fontMaterial2;
					this.damageTextList[(int)damageText.damegetext].SetText("miss");
				}
			}
			// The hit effect spawns without waiting for or destroying any previous effect, so it
			// can appear alongside one left by an earlier step of the same action.
			if (enemyAction.damage != 0)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_hit", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				this.effectobj = this.EnemyAttackEffect;
				this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
				this.effectobj.transform.SetParent(this.battleDamegeEffectArea.transform);
				Vector3 localPosition = new Vector3(0f, 0f);
				this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(localPosition.x, localPosition.y, -1000f);
				// GetAvo counts the player's evasion stacks. At zero the attack lands, and any
				// stack turns it into a miss that uses up one stack.
				if (MapListManager.Instance.s_playerState.GetAvo == 0)
				{
					// Hit damage goes through HpDamage with the full action record, together with
					// the 0.5 value that EHpHeal and FoodDamage also receive.
					this.HpDamage(enemyAction.damage, enemyAction, 0.5f);
					// Drain happens only when the hit lands. After 0.4 seconds the player damage
					// text is cleared and the hit effect removed, then after another 0.4 seconds
					// the enemy heals by drainhp with a heal effect on its own side.
					if (enemyAction.drainhp != 0)
					{
						yield return new WaitForSeconds(0.4f);
						this.damageTextList[(int)damageText.damegetext].SetText(string.Empty);
						UnityEngine.Object.Destroy(this.effectobj);
						yield return new WaitForSeconds(0.4f);
						SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_heal", 0);
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
						this.effectobj = this.HealEffect;
						this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
						this.effectobj.transform.SetParent(this.battleEbuffEffectArea.transform);
						this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(localPosition.x, localPosition.y, -1000f);
						this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(localPosition.x, localPosition.y, -1000f);
						this.EHpHeal(enemyAction.drainhp, 0.5f);
					}
				}
				else
				{
					// An evaded attack also cancels any stored enemy charge and hides the charge
					// icon, EbattleIconList[0], which the chargemultiplier step turns on.
					if (MapListManager.Instance.s_enemyData.GetChage != 0)
					{
						MapListManager.Instance.s_enemyData.SetChage(0);
						this.EbattleIconList[0].SetActive(false);
					}
					SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_miss", 0);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
					G_FontSetting g_FontSetting3 = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_FontSetting(this.damageTextList[(int)damageText.damegetext].name);
					Material fontMaterial3 = Resources.Load<Material>("FontAssets/" + g_FontSetting3.materialpreset);
					this.damageTextList[(int)damageText.damegetext].fontMaterial = fontMaterial3;
					this.damageTextList[(int)damageText.damegetext].SetText("miss");
					// Uses one evasion stack. The evasion icon is hidden once none remain.
					MapListManager.Instance.s_playerState.SetMinusAvo();
					this.battleIconList[2].SetActive(MapListManager.Instance.s_playerState.GetAvo != 0);
				}
			}
			// Poison is blocked outright while GetAntiPoison is nonzero, and "miss" then shows on
			// the enemy-side text. There is no random check here.
			if (enemyAction.poison != 0)
			{
				if (MapListManager.Instance.s_playerState.GetAntiPoison == 0)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_poisoned", 0);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
					// The poison turn counter is zeroed first and set to enemyAction.poison only
					// after the effect swap and its waits, once the poison icon,
					// battleIconList[5], is shown.
					MapListManager.Instance.s_playerState.SetIsPoison(1);
					MapListManager.Instance.s_playerState.SetPoisonTurn(0);
					if (this.effectobj != null)
					{
						yield return new WaitForSeconds(0.4f);
						this.damageTextList[(int)damageText.edamegetext].SetText(string.Empty);
						UnityEngine.Object.Destroy(this.effectobj);
						yield return new WaitForSeconds(0.4f);
						this.effectobj = this.PoisonEffect;
						this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
						this.effectobj.transform.SetParent(this.battleDamegeEffectArea.transform);
						this.effectAnim = this.effectobj.GetComponent<Animator>();
						this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
					}
					else
					{
						this.effectobj = this.PoisonEffect;
						this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
						this.effectobj.transform.SetParent(this.battleDamegeEffectArea.transform);
						this.effectAnim = this.effectobj.GetComponent<Animator>();
						this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
					}
					this.battleIconList[5].SetActive(true);
					MapListManager.Instance.s_playerState.SetPoisonTurn(enemyAction.poison);
				}
				else
				{
					SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_miss", 0);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
					this.damageTextList[(int)damageText.edamegetext].SetText("miss");
				}
			}
			// Stun has no hit check. The stun value is stored directly and the stun icon,
			// battleIconList[6], is shown in both branches, which differ only in the effect
			// hand-off.
			if (enemyAction.stun != 0)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_debuff", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				if (this.effectobj != null)
				{
					yield return new WaitForSeconds(0.4f);
					UnityEngine.Object.Destroy(this.effectobj);
					yield return new WaitForSeconds(0.4f);
					this.effectobj = this.DeBuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleBuffEffectArea.transform);
					this.effectAnim = this.effectobj.GetComponent<Animator>();
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
					MapListManager.Instance.s_playerState.SetIsStunned(enemyAction.stun);
					this.battleIconList[6].SetActive(true);
				}
				else
				{
					this.effectobj = this.DeBuffEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleBuffEffectArea.transform);
					this.effectAnim = this.effectobj.GetComponent<Animator>();
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
					MapListManager.Instance.s_playerState.SetIsStunned(enemyAction.stun);
					this.battleIconList[6].SetActive(true);
				}
			}
			// Hunger damage hits unless antifood is exactly 1. Its effect goes in the food gauge's
			// area, and it waits and destroys the previous effect without first checking for one.
			if (enemyAction.damagehunger != 0)
			{
				if (MapListManager.Instance.s_playerState.antifood != 1)
				{
					yield return new WaitForSeconds(0.4f);
					UnityEngine.Object.Destroy(this.effectobj);
					yield return new WaitForSeconds(0.4f);
					SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_hit", 0);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
					this.effectobj = this.EnemyAttackEffect;
					this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
					this.effectobj.transform.SetParent(this.battleFooddamegeEffectArea.transform);
					this.effectAnim = this.effectobj.GetComponent<Animator>();
					this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
					this.FoodDamage(enemyAction.damagehunger, 0.5f);
					// The food damage text stays up for 0.3 seconds and is then cleared before the
					// gauge and AP display are refreshed.
					yield return new WaitForSeconds(0.3f);
					this.damageTextList[(int)damageText.foodtext].SetText(string.Empty);
					// The gauge warning effect turns on once food is at 1 or below, and off
					// otherwise.
					if (MapListManager.Instance.s_playerState.GetNowFood <= 1)
					{
						this.infoFoodGaugeBarEffect.SetActive(true);
					}
					else
					{
						this.infoFoodGaugeBarEffect.SetActive(false);
					}
					// Worked example: with food at 0 and difficulty 2, per-turn AP drops to 1 in
					// red. With food at 0 and difficulty 1, or with any food left, it is reset to
					// 3 in white, so this step also restores AP after food recovers.
					if (MapListManager.Instance.s_playerState.GetNowFood <= 0 && MapListManager.Instance.s_date.GetGameDiffculty != 1)
					{
						MapListManager.Instance.s_playerState.SetearnperturnAp(1);
						this.apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
						Color color9 = default(Color);
						if (ColorUtility.TryParseHtmlString("#ff0000", out color9))
						{
							this.apTextList[(int)apText.perturnAp].color = color9;
						}
					}
					else
					{
						MapListManager.Instance.s_playerState.SetearnperturnAp(3);
						this.apTextList[(int)apText.perturnAp].SetText(MapListManager.Instance.s_playerState.GetearnperturnAp.ToString());
						Color color10 = default(Color);
						if (ColorUtility.TryParseHtmlString("#ffffff", out color10))
						{
							this.apTextList[(int)apText.perturnAp].color = color10;
						}
					}
				}
				else
				{
					SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_miss", 0);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
					this.damageTextList[(int)damageText.edamegetext].SetText("miss");
				}
			}
			// Enemy self-heal spawns its effect immediately and passes healnumber to EHpHeal, with
			// no wait or cleanup of any earlier effect.
			if (enemyAction.healnumber != 0)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_heal", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				this.effectobj = this.HealEffect;
				this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
				this.effectobj.transform.SetParent(this.battleEbuffEffectArea.transform);
				this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				this.effectAnim = this.effectobj.GetComponent<Animator>();
				this.EHpHeal(enemyAction.healnumber, 0.5f);
			}
			if (enemyAction.chargemultiplier != 0)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				this.effectobj = this.BuffEffect;
				this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
				this.effectobj.transform.SetParent(this.battleEbuffEffectArea.transform);
				this.effectAnim = this.effectobj.GetComponent<Animator>();
				this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				// The stored multiplier stays until an evaded attack clears it in the damage step
				// above, and possibly elsewhere in the battle code.
				MapListManager.Instance.s_enemyData.SetChage(enemyAction.chargemultiplier);
				this.EbattleIconList[0].SetActive(true);
			}
			if (enemyAction.defend != 0)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.SeSetUp_ForGame("game_battle_buff", 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0, true);
				this.effectobj = this.BuffEffect;
				this.effectobj = UnityEngine.Object.Instantiate<GameObject>(this.effectobj);
				this.effectobj.transform.SetParent(this.battleEbuffEffectArea.transform);
				this.effectAnim = this.effectobj.GetComponent<Animator>();
				this.effectobj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -1000f);
				// Defend stores the defend value, flags the enemy as defending, adds defendvalue
				// through SetDefendValuePuls, and shows the defend icon, EbattleIconList[1].
				MapListManager.Instance.s_enemyData.SetDefend(enemyAction.defend);
				MapListManager.Instance.s_enemyData.SetIsDefense(1);
				MapListManager.Instance.s_enemyData.SetDefendValuePuls(enemyAction.defendvalue);
				this.EbattleIconList[1].SetActive(true);
			}
			// Defeat is checked first, so an action that brings player HP to zero or below ends in
			// Lose, even when the enemy has attacks left.
			if (MapListManager.Instance.s_playerState.GetNowHp <= 0)
			{
				this.next_state = BattleController.State.Lose;
				this.battleflag = true;
			}
			else if (MapListManager.Instance.s_enemyData.GetNumberAtk < 2)
			{
				this.next_state = BattleController.State.TurnEnd;
				yield return new WaitForSeconds(1f);
				this.damageTextList[(int)damageText.damegetext].SetText(string.Empty);
				MapListManager.Instance.s_enemyData.SetNumberAtk(0);
				MapListManager.Instance.s_enemyData.SetPulsBattleTurn();
				this.battleUiTextList[(int)battleUi.turn].SetText(MapListManager.Instance.s_enemyData.GetBattleTurn.ToString());
				// Player defense lasts only until the end of the enemy's turn. Both the flag and
				// its value are cleared here, along with the guard icon, battleIconList[1].
				if (MapListManager.Instance.s_playerState.GetIsDefense == 1)
				{
					MapListManager.Instance.s_playerState.SetIsDefense(0);
					MapListManager.Instance.s_playerState.SetDefendValue(0);
					this.battleIconList[1].SetActive(false);
				}
				this.battleflag = true;
			}
			else
			{
				yield return new WaitForSeconds(0.4f);
				this.damageTextList[(int)damageText.damegetext].SetText(string.Empty);
				this.battleUiTextList[(int)battleUi.turn].SetText(MapListManager.Instance.s_enemyData.GetBattleTurn.ToString());
				MapListManager.Instance.s_enemyData.SetMinusNumberAtk();
				this.battleflag = true;
			}
			yield break;
		}

		/// <summary>
		/// Shows the player-turn banner for 1.2 seconds and then hands control to command input.
		/// battleflag stays false while the banner plays and turns true again only after the banner
		/// is destroyed.
		/// </summary>
		private IEnumerator PLayerTurnC()
		{
			this.banner = this.PlayerTurnBanner;
			this.banner = UnityEngine.Object.Instantiate<GameObject>(this.banner);
			this.banner.transform.SetParent(this.bannerarea.transform);
			this.bannerAnim = this.banner.GetComponent<Animator>();
			this.battleflag = false;
			// next_state is set before the wait, but commndflag and battleflag are raised only
			// after the banner is gone, so command handling waits until the 1.2 seconds have
			// passed.
			this.next_state = BattleController.State.Command;
			yield return new WaitForSeconds(1.2f);
			UnityEngine.Object.Destroy(this.banner);
			this.commndflag = true;
			this.battleflag = true;
			yield break;
		}
	}
}

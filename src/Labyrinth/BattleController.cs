/*
 * Holds the battle screen's Inspector-wired references and its runtime bookkeeping: background and
 * gauge images, HP, AP, food and status text lists, enemy action windows, cancel and decision
 * buttons, turn and result banners, and the effect objects grouped under the Effectobj header.
 * Every serialized field is initialized to null in code and gets its real value only from the
 * scene, which is why warning 0649 about fields that are never assigned is turned off for this
 * file. Next to them sit non-serialized flags, a wait time, a tween handle and a string-keyed
 * GameObject dictionary, which start from code defaults each time.
 */
#pragma warning disable 0649
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using CaltaDex;
using CaltaDex.UI;
using TMPro;

namespace Labyrinth
{
    public partial class BattleController : UIBaseObjectController
    {
        //バトル画面
        [SerializeField]
        State state = State.None;
        /// <summary>
        /// Not serialized, so it returns to None every time the scene loads, while state above can
        /// keep whatever value is set in the Inspector.
        /// </summary>
        State next_state = State.None;
        /// <summary>
        /// Unity does not serialize auto-properties, so this never shows in the Inspector and
        /// always starts as None.
        /// </summary>
        public State battlePhase { get; set; }
        [SerializeField]
        ImageController battleBgDungeonArea = null;
        [SerializeField]
        List<ImageController> battleBgEffectAreaList = null;
        [SerializeField]
        ImageController chaosGaugeBg = null;
        [SerializeField]
        ImageController chaosGaugeBar = null;
        [SerializeField]
        ImageController infoBg = null;
        [SerializeField]
        ImageController infoHpBer = null;
        [SerializeField]
        ImageController infoHpSlash = null;
        [SerializeField]
        ImageController enemyHpBer = null;
        [SerializeField]
        ImageController enemyHpSlash = null;
        [SerializeField]
        ImageController infoFoodGaugeBar = null;
        [SerializeField]
        ImageController infoFoodGaugeBarEffect = null;
        [SerializeField]
        ImageController infoFoodSlash = null;
        [SerializeField]
        ImageController windowEnemyActionBg = null;
        [SerializeField]
        ImageController enemyImage = null;
        [SerializeField]
        ImageController infoSkillWindowImage = null;
        [SerializeField]
        ImageController infoItemWindowImage = null;
        [SerializeField]
        ImageController infoEnemyWindowImage = null;
        [SerializeField]
        ImageController infoEnemyActionWindowImage = null;
        [SerializeField]
        ButtonController battleButtonCansell = null;
        [SerializeField]
        ButtonController battleButtonDecision = null;
        [SerializeField]
        GameObject battleEdamegeEffectArea = null;
        [SerializeField]
        GameObject battleEbuffEffectArea = null;
        [SerializeField]
        GameObject battleFooddamegeEffectArea = null;
        [SerializeField]
        GameObject battleDamegeEffectArea = null;
        [SerializeField]
        GameObject battleBuffEffectArea = null;
        /// <summary>
        /// This field is private and has no SerializeField, so the color string comes only from
        /// this initializer and cannot be tuned in the Inspector.
        /// </summary>
        string perturnDeBuffColor = "#d50000";
        [SerializeField]
        List<TextMeshProUGUI> damageTextList = null;      // 0,Enemydamg  1,playerdamg
        [SerializeField]
        List<TextMeshProUGUI> windowEnemyActionTextList = null;
        [SerializeField]
        List<ImageController> battleIconList = null;
        [SerializeField]
        List<ImageController> EbattleIconList = null;
        [SerializeField]
        List<ImageController> battleEnemyBgList = null;
        [SerializeField]
        List<ImageController> battleActionAreaList = null;
        [SerializeField]
        List<ButtonController> skillAreaList = null;  // スキル押していいかどうか
        [SerializeField]
        List<ImageController> itemAreaList = null;
        [SerializeField]
        List<TextMeshProUGUI> enemyHpTextList = null; // 0,HP 1,Max
        [SerializeField]
        List<TextMeshProUGUI> battleUiTextList = null;
        [SerializeField]
        List<TextMeshProUGUI> battleEnemyActionTextList = null;
        [SerializeField]
        List<TextMeshProUGUI> hpTextList = null;      // 0,HP 1,MAX 2,chaos
        [SerializeField]
        List<TextMeshProUGUI> apTextList = null;      // AP
        [SerializeField]
        List<TextMeshProUGUI> foodTextList = null;
        [SerializeField]
        List<TextMeshProUGUI> stateTextList = null;
        [SerializeField]
        List<TextMeshProUGUI> enemyStateTextList = null;     // 敵のステータス 0,攻撃　1,攻撃デバフバフ上昇状況 2,防御 3.防御デバフバフ上昇状況
        [SerializeField]
        List<TextMeshProUGUI> infoSkillWindowList = null;
        [SerializeField]
        List<TextMeshProUGUI> infoItemWindowList = null;
        [SerializeField]
        List<TextMeshProUGUI> infoEnemyWindowList = null;
        [SerializeField]
        List<TextMeshProUGUI> infoEnemyActionWindowList = null;
        [SerializeField]
        List<TextMeshProUGUI> infoTextList = null;
        [SerializeField]
        GameObject panel = null;
        [SerializeField]
        GameObject PlayerTurnBanner = null;
        [SerializeField]
        GameObject EnemyTurnBanner = null;
        [SerializeField]
        GameObject PlayerVictoryBanner = null;
        [SerializeField]
        GameObject PlayerLoseBanner = null;
        [SerializeField]
        GameObject bannerarea = null;
        /// <summary>
        /// These five fields are not serialized, so they stay null in a freshly loaded scene until
        /// code assigns them.
        /// </summary>
        GameObject banner = null;
        GameObject effectobj = null;
        Animator bannerAnim = null;
        Animator effectAnim = null;
        Animator anim = null;
        [SerializeField]
        ImageController EnameObj = null;
        [SerializeField]
        ImageController Eaction1Obj = null;
        [SerializeField]
        ImageController Eaction2Obj = null;
        [SerializeField]
        GameObject canvas = null;
        [SerializeField]
        GameObject Effectcanvas = null;
        EnemyAnim enemyAnim;
        /// <summary>
        /// Header only draws a label in the Inspector above Effect01; it groups Effect01 and the
        /// six fields after it visually and has no effect at runtime.
        /// </summary>
        [Header("Effectobj-------------------------------------------------------------")]
        [SerializeField]
        GameObject Effect01 = null;
        [SerializeField]
        GameObject EnemyAttackEffect = null;
        [SerializeField]
        GameObject BuffEffect = null;
        [SerializeField]
        GameObject DeBuffEffect = null;
        [SerializeField]
        GameObject HealEffect = null;
        [SerializeField]
        GameObject PoisonEffect = null;
        [SerializeField]
        GameObject PoisonAttackEffect = null;
        //バトル画面



        Dictionary<Int32, Int32> selectSkillList;
        /// <summary>
        /// Each directory constant ends in a slash, so a file name can be appended directly to form
        /// a relative path without adding a separator.
        /// </summary>
        const String infodirectoryName = "info/";
        const String icondirectoryName = "icon/";
        const String battledirectoryName = "battle/";
        const String directoryCommonName = "common/";
        /// <summary>
        /// Holds a DOTween Tween handle and stays null until a tween is stored in it.
        /// </summary>
        Tween hpgauge = null;

        /// <summary>
        /// These flags are private and not serialized, so each scene load starts with all of them
        /// false.
        /// </summary>
        bool selectFlg = false;
        bool playerflg = false;
        bool enemyflg = false;
        bool victoryflg = false;
        bool edamageflg = false;
        /// <summary>
        /// In this multi-field declaration battleflag and commndflag have no initializer, but as
        /// class fields they still start false like the others.
        /// </summary>
        bool damageflg = false,
             fooddamageflg = false,
             effectflg = false,
             Eeffectflg = false,
             battleflag,
             commndflag,
             startflag = false,
             loseflag = false;
        float waitTime = 0;
        /// <summary>
        /// The map is null until created. Passing a key that is already present to Add throws
        /// ArgumentException, while assigning through the indexer replaces the existing entry.
        /// </summary>
        Dictionary<String, GameObject> loadedEffects;
        /// <summary>
        /// As a const, this value is substituted at compile time and, unlike the serialized fields,
        /// cannot be changed from the Inspector.
        /// </summary>
        const int maxHp = 1094;
        /// <summary>
        /// currentHP is a float while maxHp is an int, so currentHP / maxHp divides in floating
        /// point instead of truncating to an integer.
        /// </summary>
        float currentHP = 0;
    }
}

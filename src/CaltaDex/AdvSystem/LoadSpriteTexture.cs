using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Loads the game's sprite sets: the sprites of a resource folder that the game names.
	/// </summary>
	public class LoadSpriteTexture
	{
		private static LoadSpriteTexture instance;

		public static LoadSpriteTexture Instance
		{
			get { return instance ??= new LoadSpriteTexture(); }
		}

		// directory の画像を読み込む (Resources keeps what it has loaded)
		internal void Load(string directory, params string[] names)
		{
			foreach (string name in names)
			{
				Resources.Load<Sprite>(directory + name);
			}
		}

		// 情報画面
		public void InfoSprite()
		{
			Load("info/", "info_bg", "info_hpgauge_bar", "info_hp_slash", "info_foodgauge_bar", "info_food_slash", "map_chaosgauge_bg",
				"map_chaosgauge_bar", "common_window_skill", "common_window_item", "info_window_enemy", "info_window_enemyaction");
		}

		// アイコン
		public void IconSprite()
		{
			Load("icon/", "icon_item_null", "icon_skill_null", "map_icon_blank");
		}

		// 戦闘画面
		public void BattleSprite()
		{
			Load("battle/", "battle_icon_1", "battle_icon_2", "battle_icon_3", "battle_icon_4", "battle_icon_5", "battle_icon_6", "battle_icon_7",
				"battle_btn_decision", "battle_btn_cancel", "battle_bg_turn", "battle_bg_action", "battle_bg_E", "battle_Ehpgauge_bar",
				"battle_Ehp_slash", "icon_skill_null");
		}

		// マップ画面
		public void MapSprite()
		{
			Load("map/", "map_player");
		}

		// マップ画面の共通部品 (the system buttons)
		public void coomdokoyahageSprite()
		{
			Load("common/", "btn_save", "btn_load", "btn_menu", "btn_config", "btn_qsave", "btn_qload");
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Loads sprite sets.
	/// </summary>
	public class LoadSprites
	{
		// 読み込んだ画像 (resource path -> sprite)
		private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		// ポップアップメニューの画像を読み込み (menu/)
		public void PopupMenuSprites()
		{
			foreach (string name in new[] { "btn_save", "btn_load", "btn_menu", "btn_config", "btn_qsave", "btn_qload" })
			{
				sprites["menu/" + name] = Resources.Load<Sprite>("menu/" + name);
			}
		}
	}
}

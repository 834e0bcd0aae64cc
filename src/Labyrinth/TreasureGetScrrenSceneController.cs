/*
 * Builds the treasure screen from views found by name. Each element is first styled through
 * DBUtility_Labyrinth under its own name, then filled with the item whose id is the player's
 * treasure id. The item is added to the held items only while the held count is below the item
 * slot maximum, and the result text states which outcome happened. The close button returns to the
 * map scene with a black fade.
 */
using CaltaDex;
using CaltaDex.AdvSystem;
using CaltaDex.UI;
using TMPro;

namespace Labyrinth
{
	/// <summary>
	/// 宝箱獲得画面: shows the item of the treasure id, puts it in the item slots when one is
	/// free, and a click goes back to the map.
	/// </summary>
	public class TreasureGetScrrenSceneController : ScreenSceneBase
	{
		private const string directoryName = "map/";
		private const string icondirectoryName = "icon/";

		public override void Initialize()
		{
			Item item = DataBaseHolder_Game.Instance.GetItem().Find(x => x.id == MapListManager.Instance.s_playerState.GetTreasureId);
			ImageController bg = Find<ImageController>("treasure_bg");
			ImageController icon = Find<ImageController>("treasure_icon");
			TextMeshProUGUI nameText = Find<TextMeshProUGUI>("treasure_name");
			TextMeshProUGUI infoText = Find<TextMeshProUGUI>("treasure_text");
			TextMeshProUGUI resultText = Find<TextMeshProUGUI>("treasure_result");
			ButtonController close = Find<ButtonController>("treasure_close");
			DBUtility_Labyrinth.Instance.UISetupFromDB(bg, directoryName, bg.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(icon, icondirectoryName, icon.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(nameText, nameText.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(infoText, infoText.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(resultText, resultText.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(close, directoryName, close.name);

			// Runs after the DB setup, so the sprite loaded from icon/ plus the item's icon name
			// is the one the icon ends up with.
			icon.SetupComponent(icondirectoryName + item.icon);
			nameText.SetText(item.name);
			infoText.SetText(DataBaseHolder_Game.Instance.GetG_Text().Find(x => x.id == item.textid).message);
			// アイテム枠に空きがある時だけ手に入る
			if (MapListManager.Instance.s_haveItemList.Count < MapListManager.Instance.s_playerState.GetMaxItemSlot)
			{
				// The item is stored under the next free count-based key of s_haveItemList.
				MapListManager.Instance.SetHaveItem(item);
				resultText.SetText(item.name + "を手に入れた！");
			}
			else
			{
				resultText.SetText("持ち物がいっぱいで" + item.name + "を持ちきれない…");
			}
			close.onClick.AddListener(delegate ()
			{
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new MapSceneController(), SceneManager.FadeType.Black);
			});
		}
	}
}

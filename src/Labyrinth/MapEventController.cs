/*
 * Fills the choice window of a map event. Initialize styles the window, the event text and each
 * choice button and choice text through DBUtility_Labyrinth, looking each one up by its own object
 * name; the window and the buttons also use the map/ folder. MapEventDisplay then writes the
 * event's description and the choice labels, taking every message from the G_Text table by id.
 * Choice buttons whose text id is 0 are hidden. Callers attach the click handlers with OnClickSel1
 * to OnClickSel3, which use list indexes 0 to 2.
 */
using System.Collections.Generic;
using CaltaDex;
using CaltaDex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Labyrinth
{
	/// <summary>
	/// The choice window of a choice event (event type 4): the event's text and up to three
	/// choices.
	/// </summary>
	public class MapEventController : UIBaseObjectController
	{
		[SerializeField] private ImageController eventWindow;
		[SerializeField] private TextMeshProUGUI eventText;
		// 選択肢ボタンとその文字 (0: 選択肢1)
		[SerializeField] private List<ButtonController> selButtonList;
		[SerializeField] private List<TextMeshProUGUI> selTextList;

		private const string directoryName = "map/";

		// 初期化
		public void Initialize()
		{
			DBUtility_Labyrinth.Instance.UISetupFromDB(eventWindow, directoryName, eventWindow.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(eventText, eventText.name);
			foreach (ButtonController sel in selButtonList)
			{
				DBUtility_Labyrinth.Instance.UISetupFromDB(sel, directoryName, sel.name);
			}
			foreach (TextMeshProUGUI text in selTextList)
			{
				DBUtility_Labyrinth.Instance.UISetupFromDB(text, text.name);
			}
		}

		// イベントを表示: 説明文と選択肢の文字 (テキストID 0 の選択肢は出さない)
		public void MapEventDisplay(CaltaDex.Event eveDb)
		{
			eventText.SetText(Message(eveDb.infotexid));
			// Choices 1 to 3 map to list indexes 0 to 2, so selButtonList and selTextList each
			// need at least three entries. For example, ids {12, 0, 30} show buttons 1 and 3 and
			// hide button 2.
			int[] selTextIds = { eveDb.sel1textid, eveDb.sel2textid, eveDb.sel3textid };
			for (int i = 0; i < selTextIds.Length; i++)
			{
				selButtonList[i].SetActive(selTextIds[i] != 0);
				// A hidden choice's text is not rewritten and keeps whatever it showed before.
				if (selTextIds[i] != 0)
				{
					selTextList[i].SetText(Message(selTextIds[i]));
				}
			}
		}

		// 選択肢1がクリックされた時
		public void OnClickSel1(UnityAction action)
		{
			// AddListener adds to the handlers already registered, so calling this twice runs both
			// actions on one click.
			selButtonList[0].onClick.AddListener(action);
		}

		// 選択肢2がクリックされた時
		public void OnClickSel2(UnityAction action)
		{
			selButtonList[1].onClick.AddListener(action);
		}

		// 選択肢3がクリックされた時
		public void OnClickSel3(UnityAction action)
		{
			selButtonList[2].onClick.AddListener(action);
		}

		private string Message(int textId)
		{
			// Returns the message of the first G_Text entry whose id matches.
			return DataBaseHolder_Game.Instance.GetG_Text().Find(x => x.id == textId).message;
		}
	}
}

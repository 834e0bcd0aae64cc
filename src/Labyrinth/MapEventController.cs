using CaltaDex;
using UnityEngine.Events;

namespace Labyrinth
{
	/// <summary>
	/// The choice window of a choice event (event type 4).
	/// </summary>
	public class MapEventController : UIBaseObjectController
	{
		// 初期化
		public void Initialize()
		{
			throw new global::System.NotImplementedException();
		}

		// イベントを表示
		public void MapEventDisplay(CaltaDex.Event eveDb)
		{
			throw new global::System.NotImplementedException();
		}

		// 選択肢1がクリックされた時
		public void OnClickSel1(UnityAction action)
		{
			throw new global::System.NotImplementedException();
		}

		// 選択肢2がクリックされた時
		public void OnClickSel2(UnityAction action)
		{
			throw new global::System.NotImplementedException();
		}

		// 選択肢3がクリックされた時
		public void OnClickSel3(UnityAction action)
		{
			throw new global::System.NotImplementedException();
		}
	}
}

using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CaltaDex.UI
{
	/// <summary>
	/// A button of a view, with its pointer events.
	/// </summary>
	public class ButtonController : UIBaseObjectController, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerClickHandler
	{
		// クリックされた時
		public UnityEvent onClick = new UnityEvent();

		// ポインターが入った時
		public UnityEvent onEnter = new UnityEvent();

		// ポインターが出た時
		public UnityEvent onExit = new UnityEvent();

		// ボタンが離された時
		public UnityEvent onUp = new UnityEvent();

		// 押せるかを切り替え
		public void SetInteractive(bool interactive)
		{
			IsInteractive = interactive;
		}

		// 押せるか (false: no enter, up or click fires)
		public bool IsInteractive { get; private set; } = true;

		// 入った時を通したか: a leaving is passed on only after an entering that was passed on (even if
		// the button is off since), so it hides just what that entering showed
		private bool entered;

		public void OnPointerEnter(PointerEventData eventData) { if (IsInteractive) { entered = true; onEnter.Invoke(); } }
		public void OnPointerExit(PointerEventData eventData) { if (entered) { entered = false; onExit.Invoke(); } }
		public void OnPointerUp(PointerEventData eventData) { if (IsInteractive) onUp.Invoke(); }
		public void OnPointerClick(PointerEventData eventData) { if (IsInteractive) onClick.Invoke(); }
	}
}

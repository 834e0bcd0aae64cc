using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CaltaDex.UI
{
	/// <summary>
	/// An image of a view, with pointer enter and exit events.
	/// </summary>
	public class ImageController : UIBaseObjectController, IPointerEnterHandler, IPointerExitHandler
	{
		// ポインターが入った時
		public UnityEvent onEnter = new UnityEvent();

		// ポインターが出た時
		public UnityEvent onExit = new UnityEvent();

		public void OnPointerEnter(PointerEventData eventData) { onEnter.Invoke(); }
		public void OnPointerExit(PointerEventData eventData) { onExit.Invoke(); }

		// 画像コンポーネント
		public Image ImageComponent
		{
			get { return GetComponent<Image>(); }
		}
	}
}

// Stand-in for Unity's UnityEngine.EventSystems pointer events, written for this project's console
// host: the handler interfaces the game implements, and static helpers with which the host delivers
// a click (enter, up, click, exit) or a single enter/exit to the handlers on one object, as Unity's
// EventSystem would; an object that is no longer active receives no further events.
using System;

namespace UnityEngine.EventSystems
{
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

	public class PointerEventData { }

	public static class EventSystem
	{
		public static void Click(GameObject target)
		{
			Enter(target);
			Send<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e));
			Send<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));
			Exit(target);
		}

		public static void Enter(GameObject target) { Send<IPointerEnterHandler>(target, (h, e) => h.OnPointerEnter(e)); }
		public static void Exit(GameObject target) { Send<IPointerExitHandler>(target, (h, e) => h.OnPointerExit(e)); }

		// Delivers one event to each handler on target while it is active; an exception is logged
		// and swallowed, as Unity does.
		private static void Send<T>(GameObject target, Action<T, PointerEventData> call)
		{
			var data = new PointerEventData();
			foreach (Component c in target.components.ToArray())
			{
				if (!(c is T handler) || !target.activeInHierarchy) continue;
				try { call(handler, data); }
				catch (Exception ex) { Debug.LogException(ex); }
			}
		}
	}
}

// Stand-in for Unity's UnityEngine.EventSystems pointer events, written for this project's console
// host: the handler interfaces the game implements, and static helpers with which the host delivers
// a click (enter, down, up, click, exit) or a single enter/exit to the handlers on one object, as
// Unity's EventSystem would; only active objects and enabled components receive events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public class EventSystem : Behaviour
	{
		// Enter, down, up, click, exit: false if the object was not active.
		public static bool Click(GameObject target)
		{
			if (!Send<IPointerEnterHandler>(target, (h, e) => h.OnPointerEnter(e))) return false;
			Send<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e));
			Send<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e));
			Send<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));
			Send<IPointerExitHandler>(target, (h, e) => h.OnPointerExit(e));
			return true;
		}

		public static bool Enter(GameObject target) { return Send<IPointerEnterHandler>(target, (h, e) => h.OnPointerEnter(e)); }
		public static bool Exit(GameObject target) { return Send<IPointerExitHandler>(target, (h, e) => h.OnPointerExit(e)); }

		// Delivers one event to each enabled handler on target; false if target is not active.
		private static bool Send<T>(GameObject target, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
		{
			if (target is null || target.destroyed || !target.inScene || !target.activeInHierarchy) return false;
			var data = new PointerEventData(null);
			foreach (Component c in new List<Component>(target.components))
			{
				if (!(c is T handler) || c.destroyed || !ReferenceEquals(c.go, target) || !target.activeInHierarchy) continue;
				if (c is Behaviour b && !b.enabledFlag) continue;
				try { call(handler, data); }
				catch (Exception ex) { PlayerLoop.Report(ex); }
			}
			return true;
		}
	}
}

// Stand-in for Unity's UnityEngine.UI Image and UnityEngine.Events (UnityAction, UnityEvent),
// written for this project's console host: an Image keeps its sprite, fill amount and colour
// (nothing is drawn); a UnityEvent keeps runtime listeners and calls them on Invoke.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		// Calls the listeners registered when Invoke starts, in order.
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

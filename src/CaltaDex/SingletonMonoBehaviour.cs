using UnityEngine;

namespace CaltaDex
{
	/// <summary>
	/// Base of the framework's one-per-game components. Instance is the component that registered
	/// itself in Awake, else a new GameObject named after the type carrying a new component.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				// (a destroyed component counts as null, as in Unity)
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}

		protected virtual void Awake()
		{
			instance = this as T;
		}
	}
}

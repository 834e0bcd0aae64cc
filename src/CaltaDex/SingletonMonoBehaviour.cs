using UnityEngine;

namespace CaltaDex
{
	/// <summary>
	/// Base of the framework's one-per-game components. Instance is the component that registered
	/// itself in Awake, else the one on an active GameObject named after the type, else a new
	/// GameObject of that name carrying a new component.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject obj = GameObject.Find(typeof(T).Name);
					if (obj != null)
					{
						instance = obj.GetComponent<T>();
					}
					if (instance == null)
					{
						obj = new GameObject(typeof(T).Name);
						instance = obj.AddComponent<T>();
					}
				}
				return instance;
			}
		}

		// The first component of the type to wake up becomes the instance.
		protected virtual void Awake()
		{
			if (instance == null)
			{
				instance = this as T;
			}
		}
	}
}

using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Creates views.
	/// </summary>
	public class UIManager
	{
		// ビューを parent の下に作成し、name と名付けてその T を返す
		public static T Create<T>(GameObject parent, string name, string path = null) where T : Component
		{
			GameObject obj = Object.Instantiate(Resources.Load<GameObject>("Prefabs/" + (string.IsNullOrEmpty(path) ? typeof(T).Name : path)), parent.transform);
			obj.name = name;
			return obj.GetComponent<T>();
		}
	}
}

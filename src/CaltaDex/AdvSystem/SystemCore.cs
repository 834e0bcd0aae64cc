using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Application-level actions.
	/// </summary>
	public class SystemCore
	{
		// 終了
		public void Check_Exit()
		{
			Application.Quit();
		}
	}
}

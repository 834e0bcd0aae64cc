using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// The system buttons' actions (save, load, config, quick save and load, popup menu).
	/// </summary>
	public class AdvSystemUtility
	{
		private static AdvSystemUtility instance;

		public static AdvSystemUtility GetInstance()
		{
			if (instance == null)
			{
				instance = new AdvSystemUtility();
			}
			return instance;
		}

		public void SaveButton_Click()
		{
			throw new global::System.NotImplementedException();
		}

		public void LoadButton_Click()
		{
			throw new global::System.NotImplementedException();
		}

		public void ConfigButton_Click()
		{
			throw new global::System.NotImplementedException();
		}

		public void QuickSaveButton_Click()
		{
			throw new global::System.NotImplementedException();
		}

		public void QuickLoadButton_Click()
		{
			throw new global::System.NotImplementedException();
		}

		// ポップアップメニューを作成
		public void CreatePopupmenu(Vector3 pos)
		{
			throw new global::System.NotImplementedException();
		}
	}
}

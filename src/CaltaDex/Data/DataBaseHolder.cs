namespace CaltaDex
{
	/// <summary>
	/// The framework's data tables.
	/// </summary>
	public class DataBaseHolder : SingletonMonoBehaviour<DataBaseHolder>
	{
		// UI設定を名前で取得
		public UiDataSourse GetUigis(string name)
		{
			throw new global::System.NotImplementedException();
		}
	}
}

using CaltaDex;

namespace Labyrinth
{
	/// <summary>
	/// The preview of a room shown while the pointer is over it.
	/// </summary>
	public class MapImgSel : UIBaseObjectController
	{
		// 初期化
		public void Initialize()
		{
			throw new global::System.NotImplementedException();
		}

		// 部屋の左に表示
		public void MapSelLeft(int mapnum)
		{
			throw new global::System.NotImplementedException();
		}

		// 部屋の右に表示
		public void MapSelRight(int mapnum)
		{
			throw new global::System.NotImplementedException();
		}
	}
}

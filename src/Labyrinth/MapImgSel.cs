using CaltaDex;
using CaltaDex.UI;
using TMPro;
using UnityEngine;

namespace Labyrinth
{
	/// <summary>
	/// The preview of a room shown while the pointer is over it: the room's name and its event's
	/// image and text, beside the room.
	/// </summary>
	public class MapImgSel : UIBaseObjectController
	{
		[SerializeField] private ImageController selWindow;
		[SerializeField] private ImageController infoImage;
		[SerializeField] private TextMeshProUGUI roomNameText;
		[SerializeField] private TextMeshProUGUI infoText;

		private const string directoryName = "map/";

		// 部屋の中心からプレビューまでの横のずれ
		private const float offsetX = 300;

		// 初期化
		public void Initialize()
		{
			DBUtility_Labyrinth.Instance.UISetupFromDB(selWindow, directoryName, selWindow.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(infoImage, directoryName, infoImage.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(roomNameText, roomNameText.name);
			DBUtility_Labyrinth.Instance.UISetupFromDB(infoText, infoText.name);
		}

		// 部屋の左に表示
		public void MapSelLeft(int mapnum)
		{
			Display(mapnum, -offsetX);
		}

		// 部屋の右に表示
		public void MapSelRight(int mapnum)
		{
			Display(mapnum, offsetX);
		}

		// 部屋番号 mapnum の部屋名とイベントの画像・説明を、部屋から offset だけ横に表示
		private void Display(int mapnum, float offset)
		{
			MapList.S_FloorRoomList floorRoom = MapListManager.Instance.s_floorRoomList[mapnum];
			MapList.S_RoomEventList roomEvent = MapListManager.Instance.s_roomEventList[mapnum];
			Room room = DataBaseHolder_Game.Instance.GetRoom().Find(x => x.id == floorRoom.roomId);
			roomNameText.SetText(floorRoom.roomdisName);
			infoImage.SetupComponent(directoryName + roomEvent.infoimage);
			infoText.SetText(DataBaseHolder_Game.Instance.GetG_Text().Find(x => x.id == roomEvent.textid).message);
			SetPosition(room.pos_x + offset, room.pos_y);
		}
	}
}

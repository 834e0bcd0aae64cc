using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex
{
	/// <summary>
	/// Base of the UI components: position (through the RectTransform) and visibility.
	/// </summary>
	public class UIBaseObjectController : MonoBehaviour
	{
		// 破棄
		protected virtual void OnDestroy()
		{
		}

		// 表示切替
		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
		}

		// 表示位置を設定
		public void SetPosition(float x, float y)
		{
			GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
		}

		// 表示位置を取得
		public Vector3 GetPosition()
		{
			return GetComponent<RectTransform>().anchoredPosition3D;
		}

		// 画像を設定 (path is under Resources)
		public void SetupComponent(string path)
		{
			GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
		}
	}
}

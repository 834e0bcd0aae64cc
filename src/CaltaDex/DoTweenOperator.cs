using UnityEngine.UI;

namespace CaltaDex
{
	/// <summary>
	/// Tween helpers.
	/// </summary>
	public class DoTweenOperator
	{
		private static DoTweenOperator instance;

		public static DoTweenOperator Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DoTweenOperator();
				}
				return instance;
			}
		}

		// 画像のアルファ値をフェード
		public void SetFadeAlpha(Image image, float startAlpha, float endAlpha)
		{
			throw new global::System.NotImplementedException();
		}
	}
}

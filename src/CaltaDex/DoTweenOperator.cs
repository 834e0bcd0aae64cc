/*
 * Fades an image by first setting its alpha to the start value, then tweening to the end value
 * over half a second.
 */
using DG.Tweening;
using UnityEngine;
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
			get { return instance ??= new DoTweenOperator(); }
		}

		// フェード時間 (秒)
		private const float FadeTime = 0.5f;

		// 画像のアルファ値をフェード (startAlpha から endAlpha へ)
		public void SetFadeAlpha(Image image, float startAlpha, float endAlpha)
		{
			// Color is a struct, so it is copied, changed and assigned back.
			Color color = image.color;
			color.a = startAlpha;
			image.color = color;
			image.DOFade(endAlpha, FadeTime);
		}
	}
}

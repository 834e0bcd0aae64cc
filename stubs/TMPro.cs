// Stand-in for TextMesh Pro's TextMeshProUGUI, written for this project's console host: the text
// component holds its text, colour and font material; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public Material fontMaterial { get; set; }

		public void SetText(string sourceText) { text = sourceText ?? ""; }
	}
}

// Stand-in for the engine's UI image and the TextMesh-style text library (TMPro). Nothing is drawn:
// each keeps the text, colours, sprite, fill and enabled state that the scripts set.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
		float _Fill = 1.0f;
		/// <summary>As in the engine, kept within 0 to 1.</summary>
		public float fillAmount { get => _Fill; set => _Fill = Mathf.Clamp01(value); }
	}
}

namespace TMPro
{
	public class TMP_FontAsset : Object { }

	public class TMP_TextInfo
	{
		public int characterCount;
	}

	public class TextMeshProUGUI : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public Color32 faceColor = new Color32(255, 255, 255, 255);
		public Color32 outlineColor = new Color32(0, 0, 0, 255);
		public TMP_FontAsset font;
		public Material fontSharedMaterial;
		public int maxVisibleCharacters = 99999;
		public TMP_TextInfo textInfo => new TMP_TextInfo { characterCount = text == null ? 0 : text.Length };
	}
}

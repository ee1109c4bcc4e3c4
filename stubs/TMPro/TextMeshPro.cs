// Stand-in for TextMeshPro (TMPro): TMP_Text and TextMeshProUGUI keep their text and style values; no mesh is built.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	[Flags]
	public enum FontStyles
	{
		Normal = 0x0, Bold = 0x1, Italic = 0x2, Underline = 0x4, LowerCase = 0x8, UpperCase = 0x10,
		SmallCaps = 0x20, Strikethrough = 0x40, Superscript = 0x80, Subscript = 0x100, Highlight = 0x200
	}

	public abstract class TMP_Text : MaskableGraphic
	{
		public string text = "";
		public float fontSize = 36f;
		public FontStyles fontStyle;
		public bool enableAutoSizing;
		public float characterSpacing;
		[SerializeField] UnityEngine.Material m_sharedMaterial;

		public UnityEngine.Material fontSharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; }
		}

		// TMP hands out an instance of the shared material; here both name the same one.
		public UnityEngine.Material fontMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; }
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}

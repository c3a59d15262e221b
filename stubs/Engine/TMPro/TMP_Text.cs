// Stand-in for TMPro.TMP_Text: the base of TextMeshPro's labels; the text and colour are kept, nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		private string value = string.Empty;

		public virtual string text
		{
			get { return value; }
			set { this.value = value ?? string.Empty; }
		}

		public float alpha
		{
			get { return color.a; }
			set
			{
				Color current = color;
				color = new Color(current.r, current.g, current.b, value);
			}
		}

		public void SetText(string sourceText)
		{
			text = sourceText;
		}
	}
}

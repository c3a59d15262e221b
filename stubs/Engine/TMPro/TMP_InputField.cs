// Stand-in for TMPro.TMP_InputField: a text entry; the text is kept.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_InputField : Selectable
	{
		private string value = string.Empty;

		public string text
		{
			get { return value; }
			set { this.value = value ?? string.Empty; }
		}
	}
}

// Stand-in for UnityEngine.UI.Text: a legacy UI label; the text is kept.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = string.Empty;
	}
}

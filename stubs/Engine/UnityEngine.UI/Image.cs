// Stand-in for UnityEngine.UI.Image: shows a sprite; the sprite and fill are kept.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		private float fill = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return fill; }
			set { fill = value < 0f ? 0f : value > 1f ? 1f : value; }
		}
	}
}

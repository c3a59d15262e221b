// Stand-ins for TMPro.TextMeshProUGUI (a UI label) and TMPro.TextMeshPro (a label in the world, drawn in a sorting order).
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
		public int sortingOrder { get; set; }
	}
}

// Stand-in for UnityEngine.Renderer: nothing is drawn; it keeps its values (enabled, sorting, material).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		private Material materialValue;

		public Material material
		{
			get { return materialValue ?? (materialValue = new Material { name = name }); }
			set { materialValue = value; }
		}

	}
}

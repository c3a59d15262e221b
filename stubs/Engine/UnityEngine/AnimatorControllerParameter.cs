// Stand-ins for UnityEngine.AnimatorControllerParameter and AnimatorControllerParameterType.
namespace UnityEngine
{
	/// <summary>
	/// Keeps only name and type; Unity's default values and nameHash are absent here.
	/// </summary>
	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9
	}

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
	}
}

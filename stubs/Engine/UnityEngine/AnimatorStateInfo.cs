// Stand-in for UnityEngine.AnimatorStateInfo: the state an Animator is in and how far it has played.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly string name;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			this.name = name;
			this.normalizedTime = normalizedTime;
		}

		public float normalizedTime { get; }

		public bool IsName(string name)
		{
			return !string.IsNullOrEmpty(name) && this.name == name;
		}
	}
}

// Stand-in for UnityEngine.Animator: nothing is animated. It keeps its parameters (the names set on it become
// its parameters) and the state last played, whose normalized time runs at one clip length a second.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private readonly Dictionary<string, AnimatorControllerParameterType> types = new Dictionary<string, AnimatorControllerParameterType>();
		private string stateName = string.Empty;
		private float stateStart;

		public float speed { get; set; } = 1f;

		public AnimatorControllerParameter[] parameters
		{
			get
			{
				var result = new List<AnimatorControllerParameter>();
				foreach (var pair in types)
				{
					result.Add(new AnimatorControllerParameter { name = pair.Key, type = pair.Value });
				}
				return result.ToArray();
			}
		}

		public void Play(string stateName)
		{
			this.stateName = stateName ?? string.Empty;
			stateStart = Time.time;
		}

		public void Rebind()
		{
			foreach (var pair in types)
			{
				values[pair.Key] = pair.Value == AnimatorControllerParameterType.Int ? 0 : pair.Value == AnimatorControllerParameterType.Float ? (object)0f : false;
			}
			stateName = string.Empty;
			stateStart = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// layerIndex is ignored, and the current speed is applied to the whole time since
			// Play, as if it had never changed.
			return new AnimatorStateInfo(stateName, (Time.time - stateStart) * speed);
		}

		public void SetTrigger(string name)
		{
			// A trigger stays true until Rebind; in Unity, a transition that uses it resets it.
			Set(name, true, AnimatorControllerParameterType.Trigger);
		}

		public void SetBool(string name, bool value)
		{
			Set(name, value, AnimatorControllerParameterType.Bool);
		}

		public void SetInteger(string name, int value)
		{
			Set(name, value, AnimatorControllerParameterType.Int);
		}

		private void Set(string name, object value, AnimatorControllerParameterType type)
		{
			values[name] = value;
			types[name] = type;
		}
	}
}

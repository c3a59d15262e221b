// Stand-in for UnityEngine.AnimationCurve: keys evaluated with cubic Hermite interpolation (clamped at the ends).
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
			{
				return 0f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			int last = keys.Length - 1;
			if (time >= keys[last].time)
			{
				return keys[last].value;
			}
			int i = 0;
			while (time > keys[i + 1].time)
			{
				i++;
			}
			Keyframe a = keys[i];
			Keyframe b = keys[i + 1];
			float dt = b.time - a.time;
			float t = (time - a.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			// An infinite tangent gives a non-finite result here, where Unity holds a.value as a
			// step.
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}
}

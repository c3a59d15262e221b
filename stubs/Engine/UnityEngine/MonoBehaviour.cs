// Stand-in for UnityEngine.MonoBehaviour: a script component whose Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable and OnDestroy are called by the frame loop (EngineLoop), and which runs coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool live;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine(this, routine);
			coroutines.Add(coroutine);
			EngineLoop.StartCoroutine(coroutine);
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var coroutine in coroutines.ToArray())
			{
				if (coroutine.routine == routine)
				{
					coroutine.Stop();
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
			{
				routine.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (var coroutine in coroutines.ToArray())
			{
				coroutine.Stop();
			}
		}

	}
}

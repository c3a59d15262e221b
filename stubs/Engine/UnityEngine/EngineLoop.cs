// Host API of the engine stand-in (not a Unity type): the player drives the frames through Frame, and tests
// clear the world with Reset. Also holds the lifecycle machinery: Awake/OnEnable/OnDisable as objects become
// active or inactive, Start/Update/LateUpdate, coroutines, pending destroys and async operations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		private static readonly List<MonoBehaviour> liveBehaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> runningCoroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		private static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messageCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		private static int activationSuspended;

		// Runs one frame: time advances by deltaTime, then async operations (scene loads), Start, Update,
		// coroutines, LateUpdate and the destroys that are due.
		// Raised for every exception that a script method or coroutine throws, whether or not the
		// game has turned logging off, so that the player can report it.
		public static event Action<Exception> ScriptFailed;

		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			var operations = pendingOperations.ToArray();
			pendingOperations.Clear();
			foreach (var operation in operations)
			{
				operation.Run();
			}
			RunStarts();
			foreach (var behaviour in liveBehaviours.ToArray())
			{
				if (behaviour.live && behaviour.started)
				{
					CallMessage(behaviour, "Update");
				}
			}
			RunCoroutines();
			foreach (var behaviour in liveBehaviours.ToArray())
			{
				if (behaviour.live && behaviour.started)
				{
					CallMessage(behaviour, "LateUpdate");
				}
			}
			foreach (var pending in pendingDestroys.ToArray())
			{
				if (pending.Value <= Time.time)
				{
					pendingDestroys.Remove(pending);
					DestroyNow(pending.Key);
				}
			}
			Input.EndFrame();
		}

		// Clears every object and all engine state (time, scenes, loaded resources, log settings), for tests.
		public static void Reset()
		{
			foreach (var root in SceneManager.AllRoots())
			{
				MarkDestroyed(root);
			}
			liveBehaviours.Clear();
			runningCoroutines.Clear();
			pendingDestroys.Clear();
			pendingOperations.Clear();
			activationSuspended = 0;
			Time.ResetTime();
			Input.EndFrame();
			SceneManager.ResetScenes();
			Resources.ResetResources();
			Debug.ResetLogger();
			Application.ResetApplication();
		}

		// Sends OnApplicationFocus(bool) to the active behaviours, as Unity does when the window gains or loses focus.
		public static void SendApplicationFocus(bool hasFocus)
		{
			foreach (var behaviour in liveBehaviours.ToArray())
			{
				var method = FindMessage(behaviour.GetType(), "OnApplicationFocus");
				if (behaviour.live && method != null)
				{
					Invoke(behaviour, method, method.GetParameters().Length == 1 ? new object[] { hasFocus } : null);
				}
			}
		}

		// Sends OnApplicationQuit() to the active behaviours.
		public static void SendApplicationQuit()
		{
			foreach (var behaviour in liveBehaviours.ToArray())
			{
				if (behaviour.live)
				{
					CallMessage(behaviour, "OnApplicationQuit");
				}
			}
		}

		private static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (var behaviour in liveBehaviours.ToArray())
				{
					if (behaviour.live && !behaviour.started)
					{
						any = true;
						behaviour.started = true;
						var result = CallMessage(behaviour, "Start");
						if (result is IEnumerator routine && behaviour.live)
						{
							behaviour.StartCoroutine(routine);
						}
					}
				}
			}
		}

		// Host hook for the StrangeIoC stand-in: adds a component whose Awake and OnEnable wait until prepare has
		// run (a mediator is injected before it is enabled).
		public static Component AddComponent(GameObject go, Type type, Action<Component> prepare)
		{
			activationSuspended++;
			Component component;
			try
			{
				component = go.AddComponent(type);
			}
			finally
			{
				activationSuspended--;
			}
			prepare(component);
			if (component is MonoBehaviour behaviour)
			{
				SyncBehaviour(behaviour);
			}
			return component;
		}

		// --- activation ---

		internal static void SuspendActivation()
		{
			activationSuspended++;
		}

		internal static void ResumeActivation(GameObject root)
		{
			activationSuspended--;
			if (activationSuspended > 0)
			{
				return;
			}
			if (root != null)
			{
				Sync(root);
			}
			else
			{
				foreach (var r in SceneManager.AllRoots())
				{
					Sync(r);
				}
			}
		}

		// Brings the behaviours of go and its children in line with their active state: Awake once, then
		// OnEnable when enabled and active in the hierarchy, OnDisable (and coroutines stopped) when not.
		internal static void Sync(GameObject go)
		{
			if (activationSuspended > 0 || go.destroying || go.transform.root.gameObject.isAsset)
			{
				return;
			}
			foreach (var component in go.components.ToArray())
			{
				if (component is MonoBehaviour behaviour)
				{
					SyncBehaviour(behaviour);
				}
			}
			foreach (var child in go.transform.children.ToArray())
			{
				Sync(child.gameObject);
			}
		}

		internal static void SyncBehaviour(MonoBehaviour behaviour)
		{
			var go = behaviour.gameObject;
			if (activationSuspended > 0 || behaviour.destroyed || go.destroying || go.transform.root.gameObject.isAsset)
			{
				return;
			}
			if (go.activeInHierarchy)
			{
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					CallMessage(behaviour, "Awake");
					if (behaviour.destroyed || !go.activeInHierarchy)
					{
						return;
					}
				}
				if (behaviour.enabledValue && !behaviour.live)
				{
					behaviour.live = true;
					liveBehaviours.Add(behaviour);
					CallMessage(behaviour, "OnEnable");
				}
				else if (!behaviour.enabledValue && behaviour.live)
				{
					Disable(behaviour);
				}
			}
			else
			{
				if (behaviour.live)
				{
					Disable(behaviour);
				}
				behaviour.StopAllCoroutines();
			}
		}

		// Takes the behaviours of go and its children out of the loop without calling them (a registered prefab).
		internal static void Retire(GameObject go)
		{
			foreach (var component in go.components)
			{
				if (component is MonoBehaviour behaviour)
				{
					behaviour.live = false;
					liveBehaviours.Remove(behaviour);
					behaviour.StopAllCoroutines();
				}
			}
			foreach (var child in go.transform.children)
			{
				Retire(child.gameObject);
			}
		}

		private static void Disable(MonoBehaviour behaviour)
		{
			behaviour.live = false;
			liveBehaviours.Remove(behaviour);
			CallMessage(behaviour, "OnDisable");
		}

		// --- messages ---

		private static MethodInfo FindMessage(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			if (messageCache.TryGetValue(key, out var cached))
			{
				return cached;
			}
			MethodInfo found = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
			}
			messageCache[key] = found;
			return found;
		}

		private static object CallMessage(MonoBehaviour behaviour, string name)
		{
			var method = FindMessage(behaviour.GetType(), name);
			if (method == null || method.GetParameters().Length != 0)
			{
				return null;
			}
			return Invoke(behaviour, method, null);
		}

		// Calls a script method; an exception is logged (as Unity does) and the loop goes on.
		internal static object Invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				ScriptFailed?.Invoke(e.InnerException ?? e);
				return null;
			}
		}

		// --- coroutines ---

		internal static void StartCoroutine(Coroutine coroutine)
		{
			runningCoroutines.Add(coroutine);
			Step(coroutine);
		}

		private static void RunCoroutines()
		{
			foreach (var coroutine in runningCoroutines.ToArray())
			{
				if (!coroutine.done && IsReady(coroutine))
				{
					Step(coroutine);
				}
			}
			runningCoroutines.RemoveAll(c => c.done);
		}

		private static bool IsReady(Coroutine coroutine)
		{
			object wait = coroutine.waitFor;
			if (wait is Coroutine other)
			{
				return other.done;
			}
			if (Time.frameCount <= coroutine.waitFrame)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.time >= coroutine.waitUntil;
			}
			if (wait is AsyncOperation operation)
			{
				return operation.isDone;
			}
			return true;
		}

		private static void Step(Coroutine coroutine)
		{
			coroutine.waitFor = null;
			while (!coroutine.done)
			{
				if (coroutine.stack.Count == 0)
				{
					coroutine.Stop();
					// Whoever waits for this coroutine goes on at once, as in Unity.
					foreach (var waiting in runningCoroutines.ToArray())
					{
						if (!waiting.done && waiting.waitFor == coroutine)
						{
							Step(waiting);
						}
					}
					return;
				}
				var top = coroutine.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					ScriptFailed?.Invoke(e);
					coroutine.Stop();
					return;
				}
				if (coroutine.done)
				{
					return;
				}
				if (!moved)
				{
					coroutine.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					coroutine.stack.Push(nested);
					continue;
				}
				coroutine.waitFor = current;
				coroutine.waitFrame = Time.frameCount;
				if (current is WaitForSeconds seconds)
				{
					coroutine.waitUntil = Time.time + seconds.seconds;
				}
				return;
			}
		}

		// --- async operations ---

		internal static void AddOperation(AsyncOperation operation)
		{
			pendingOperations.Add(operation);
		}

		// --- destroy ---

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
			{
				return;
			}
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				if (go.destroying)
				{
					return;
				}
				MarkDestroying(go);
				DisableTree(go);
				CallOnDestroy(go);
				go.transform.Detach();
				MarkDestroyed(go);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component component)
			{
				if (component.destroying)
				{
					return;
				}
				component.destroying = true;
				if (component is MonoBehaviour behaviour)
				{
					if (behaviour.live)
					{
						Disable(behaviour);
					}
					behaviour.StopAllCoroutines();
					if (behaviour.awoken)
					{
						CallMessage(behaviour, "OnDestroy");
					}
				}
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		private static void DisableTree(GameObject go)
		{
			foreach (var component in go.components.ToArray())
			{
				if (component is MonoBehaviour behaviour)
				{
					if (behaviour.live)
					{
						Disable(behaviour);
					}
					behaviour.StopAllCoroutines();
				}
			}
			foreach (var child in go.transform.children.ToArray())
			{
				DisableTree(child.gameObject);
			}
		}

		private static void MarkDestroying(GameObject go)
		{
			go.destroying = true;
			foreach (var child in go.transform.children)
			{
				MarkDestroying(child.gameObject);
			}
		}

		private static void CallOnDestroy(GameObject go)
		{
			foreach (var component in go.components.ToArray())
			{
				if (component is MonoBehaviour behaviour && behaviour.awoken && !behaviour.destroyed)
				{
					CallMessage(behaviour, "OnDestroy");
				}
			}
			foreach (var child in go.transform.children.ToArray())
			{
				CallOnDestroy(child.gameObject);
			}
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.destroying = true;
			go.destroyed = true;
			foreach (var component in go.components)
			{
				component.destroyed = true;
				if (component is MonoBehaviour behaviour)
				{
					behaviour.live = false;
				}
			}
			foreach (var child in go.transform.children)
			{
				MarkDestroyed(child.gameObject);
			}
		}
	}
}

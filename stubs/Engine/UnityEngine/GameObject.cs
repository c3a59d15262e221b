// Stand-in for UnityEngine.GameObject: a node of the in-memory scene tree holding components; its first
// component is its Transform (a RectTransform when asked for).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal SceneData sceneData;
		internal bool isAsset;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, Type.EmptyTypes)
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Transform t = rect ? new RectTransform() : new Transform();
			t.gameObject = this;
			this.components.Add(t);
			transform = t;
			SceneManager.AddRoot(this);
			if (components != null)
			{
				foreach (var type in components)
				{
					AddComponent(type);
				}
			}
		}

		public Transform transform { get; internal set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any string is accepted here; Unity throws a UnityException for a tag that is not
		/// defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";


		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; !ReferenceEquals(t, null); t = t.parentTransform)
				{
					if (!t.gameObject.activeSelfValue)
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			// A destroyed object is silently ignored here; Unity throws a
			// MissingReferenceException.
			if (activeSelfValue == value || destroyed)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy)
			{
				EngineLoop.Sync(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(transform is RectTransform))
				{
					transform.ReplaceWithRectTransform();
				}
				return transform;
			}
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			// No DisallowMultipleComponent check is made, so a second copy is always added; Unity
			// refuses the second copy and logs an error.
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				EngineLoop.SyncBehaviour(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		internal void CollectComponents<T>(Type type, List<T> result)
		{
			foreach (var c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					result.Add((T)(object)c);
				}
			}
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return null;
			}
			return FindInChildren(this, type, includeInactive);
		}

		private static Component FindInChildren(GameObject go, Type type, bool includeInactive)
		{
			if (!includeInactive && !go.activeSelfValue)
			{
				return null;
			}
			var own = go.GetComponent(type);
			if (own != null)
			{
				return own;
			}
			foreach (var child in go.transform.children)
			{
				var found = FindInChildren(child.gameObject, type, includeInactive);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var result = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				CollectInChildren(this, typeof(T), includeInactive, result);
			}
			return result.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, Type type, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !go.activeSelfValue)
			{
				return;
			}
			go.CollectComponents(type, result);
			foreach (var child in go.transform.children)
			{
				CollectInChildren(child.gameObject, type, includeInactive, result);
			}
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed)
				{
					continue;
				}
				for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					MethodInfo method = null;
					foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == methodName && m.GetParameters().Length <= 1)
						{
							method = m;
							break;
						}
					}
					if (method != null)
					{
						received = true;
						var args = method.GetParameters().Length == 0 ? null : new[] { value };
						EngineLoop.Invoke(c, method, args);
						break;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool fromRoot = name[0] == '/';
			var parts = name.Trim('/').Split('/');
			foreach (var root in SceneManager.AllRoots())
			{
				var found = fromRoot ? MatchPath(root, parts, 0) : FindAnywhere(root, parts);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static GameObject FindAnywhere(GameObject go, string[] parts)
		{
			if (!go.activeSelfValue)
			{
				return null;
			}
			var found = MatchPath(go, parts, 0);
			if (found != null)
			{
				return found;
			}
			foreach (var child in go.transform.children)
			{
				found = FindAnywhere(child.gameObject, parts);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static GameObject MatchPath(GameObject go, string[] parts, int index)
		{
			if (!go.activeSelfValue || go.destroyed || go.name != parts[index])
			{
				return null;
			}
			if (index == parts.Length - 1)
			{
				return go;
			}
			foreach (var child in go.transform.children)
			{
				var found = MatchPath(child.gameObject, parts, index + 1);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}

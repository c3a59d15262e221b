// Stand-in for UnityEngine.Object: the base of every engine object (GameObject, Component, assets), with
// Unity's "fake null" after Destroy, Instantiate (a deep copy, see ObjectCloner) and Destroy.
namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId;

		internal bool destroyed;
		internal bool destroying;
		internal int instanceId = ++nextInstanceId;
		private string objectName;

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : objectName; }
			set
			{
				if (this is Component c && !ReferenceEquals(c.gameObject, null))
				{
					c.gameObject.name = value;
				}
				else
				{
					objectName = value;
				}
			}
		}

		internal Object ShallowCopy()
		{
			var copy = (Object)MemberwiseClone();
			copy.instanceId = ++nextInstanceId;
			copy.destroyed = false;
			copy.destroying = false;
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, parent, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, parent, worldPositionStays, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, parent, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			EngineLoop.ScheduleDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			SceneManagement.SceneManager.MoveToDontDestroyOnLoad(target);
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && !exists.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null) || x.destroyed;
			bool yNull = ReferenceEquals(y, null) || y.destroyed;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		/// <summary>
		/// Gives only the name. Unity's Object.ToString appends the type in parentheses, as in
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString()
		{
			return name;
		}
	}
}

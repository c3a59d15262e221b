// Stand-in for UnityEngine.SceneManagement.Scene: a handle on a scene that SceneManager loaded.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data)
		{
			this.data = data;
		}

		public string name
		{
			get { return data != null ? data.name : null; }
		}

		public bool isLoaded
		{
			get { return data != null && data.isLoaded; }
		}

		/// <summary>
		/// An invalid scene gives an empty array here, where Unity throws an ArgumentException.
		/// </summary>
		public GameObject[] GetRootGameObjects()
		{
			return data != null ? data.roots.ToArray() : new GameObject[0];
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return ReferenceEquals(a.data, b.data);
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return !ReferenceEquals(a.data, b.data);
		}

		public override bool Equals(object other)
		{
			return other is Scene s && s == this;
		}

		public override int GetHashCode()
		{
			return data != null ? data.handle : 0;
		}
	}
}

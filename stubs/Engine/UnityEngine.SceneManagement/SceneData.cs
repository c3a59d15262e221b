// Engine stand-in bookkeeping (not a Unity type): a loaded scene and its root GameObjects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	internal sealed class SceneData
	{
		private static int nextHandle;

		internal readonly int handle = ++nextHandle;
		internal readonly string name;
		internal readonly List<GameObject> roots = new List<GameObject>();
		internal bool isLoaded;

		internal SceneData(string name)
		{
			this.name = name;
		}
	}
}

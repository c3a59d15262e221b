// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled; a MonoBehaviour gets
// OnEnable/OnDisable when that changes.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
				{
					return;
				}
				enabledValue = value;
				if (this is MonoBehaviour behaviour)
				{
					EngineLoop.SyncBehaviour(behaviour);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && !ReferenceEquals(gameObject, null) && gameObject.activeInHierarchy; }
		}
	}
}

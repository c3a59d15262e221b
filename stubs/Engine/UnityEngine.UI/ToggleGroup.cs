// Stand-in for UnityEngine.UI.ToggleGroup: the enabled toggles that name it as their group, at most one of them on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		private readonly List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff { get; set; }

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in toggles.ToArray())
			{
				if (other != toggle)
				{
					other.isOn = false;
				}
			}
		}

		public bool AnyTogglesOn()
		{
			return toggles.Exists(toggle => toggle.isOn);
		}

		public void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle))
			{
				toggles.Add(toggle);
			}
		}

		public void UnregisterToggle(Toggle toggle)
		{
			toggles.Remove(toggle);
		}
	}
}

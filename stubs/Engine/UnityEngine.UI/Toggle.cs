// Stand-in for UnityEngine.UI.Toggle: an on/off switch whose change invokes onValueChanged; a click flips it. In a
// ToggleGroup, turning it on turns the group's others off (with their callbacks) before its own callback, and, the
// group not allowing none, the last one on stays on and still calls back when clicked.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool on;
		private ToggleGroup toggleGroup;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public ToggleGroup group
		{
			get { return toggleGroup; }
			set
			{
				toggleGroup?.UnregisterToggle(this);
				toggleGroup = value;
				if (toggleGroup != null && IsActive())
				{
					toggleGroup.RegisterToggle(this);
				}
			}
		}

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
				{
					return;
				}
				on = value;
				if (toggleGroup != null && toggleGroup.isActiveAndEnabled && IsActive() && (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff)))
				{
					on = true;
					toggleGroup.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(on);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
			{
				isOn = !isOn;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			toggleGroup?.RegisterToggle(this);
		}

		protected override void OnDisable()
		{
			toggleGroup?.UnregisterToggle(this);
			base.OnDisable();
		}
	}
}

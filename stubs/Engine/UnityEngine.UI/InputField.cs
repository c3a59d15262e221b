// Stand-in for UnityEngine.UI.InputField: a legacy text entry; the text is kept and onEndEdit invokes its listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string>
		{
		}

		private string value = string.Empty;

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		public string text
		{
			get { return value; }
			set { this.value = value ?? string.Empty; }
		}
	}
}

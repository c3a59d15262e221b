// Stand-in for StrangeIoC's IMediator: the component a context attaches to a view to connect it to the app.
using UnityEngine;

namespace strange.extensions.mediation.api
{
	public interface IMediator
	{
		GameObject contextView { get; set; }
		void PreRegister();
		void OnRegister();
		void OnRemove();
		void OnEnabled();
		void OnDisabled();
	}
}

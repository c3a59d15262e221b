/*
 * Relays screen and popup load and unload notices to any subscribers, each event carrying the
 * UserInterfaceStateType concerned. It holds no state of its own.
 */
using System;

namespace jalnemex.strategy.scene.userInterface
{
	/// <summary>
	/// Announces the screens and popups that UIControllerNew loads and unloads.
	/// </summary>
	public class UIService
	{
		/// <summary>
		/// Plain C# events: subscribers must unsubscribe themselves. Handlers run on the caller's
		/// thread, in the order they subscribed.
		/// </summary>
		public event Action<UserInterfaceStateType> ScreenLoaded;
		public event Action<UserInterfaceStateType> ScreenUnloaded;
		public event Action<UserInterfaceStateType> PopupLoaded;
		public event Action<UserInterfaceStateType> PopupUnloaded;

		public void DidLoadScreen(UserInterfaceStateType screenType)
		{
			// The null-conditional call makes a notice with no subscribers a no-op.
			ScreenLoaded?.Invoke(screenType);
		}

		public void DidUnloadScreen(UserInterfaceStateType screenType)
		{
			ScreenUnloaded?.Invoke(screenType);
		}

		public void DidLoadPopup(UserInterfaceStateType popupType)
		{
			PopupLoaded?.Invoke(popupType);
		}

		public void DidUnloadPopup(UserInterfaceStateType popupType)
		{
			PopupUnloaded?.Invoke(popupType);
		}
	}
}

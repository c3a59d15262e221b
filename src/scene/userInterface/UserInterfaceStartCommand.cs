/*
 * Starts the user interface by wiring the screen and popup state machines' enter and exit events
 * to load and unload signals, loading each machine, initializing the shop, shield and entity menu
 * models, and dispatching the ambience signal. Handlers are attached before each load call, so any
 * state entered while loading is already signalled.
 */
using UnityEngine;
using strange.extensions.command.impl;
using jalnemex.strategy.sound;

namespace jalnemex.strategy.scene.userInterface
{
	public class UserInterfaceStartCommand : Command
	{
		[Inject] public UserInterfaceModel _userInterfaceModel { get; set; }
		[Inject] public EntityMenuSetModel entityMenuSetModel { get; set; }
		[Inject] public ShopMenuModel ShopMenuModel { get; set; }
		

		[Inject] public LoadScreenSignal _loadScreenSignal { get; set; }
		[Inject] public UnloadScreenSignal _unloadScreenSignal { get; set; }
		[Inject] public UnloadPopupSignal _unloadPopupSignal { get; set; }
		[Inject] public ShopShieldViewSetModel ShopShieldViewSetModel { get; set; }
		[Inject] public ShieldInfoSetModel ShieldInfoSetModel { get; set; }
		[Inject] public ChangeAmbienceSignal ChangeAmbienceSignal { get; set; }

		public override void Execute()
		{
			_userInterfaceModel.StateMachine.StateEntered += _loadScreenSignal.Dispatch;
			_userInterfaceModel.StateMachine.StateExited += _unloadScreenSignal.Dispatch;
			_userInterfaceModel.LoadStateMachine();

			// Popup entries reuse the screen load signal, while popup exits go to the separate
			// popup unload signal.
			_userInterfaceModel.PopupStateMachine.StateEntered += _loadScreenSignal.Dispatch;
			_userInterfaceModel.PopupStateMachine.StateExited += _unloadPopupSignal.Dispatch;
			_userInterfaceModel.LoadPopupStateMachine();


			ShopMenuModel.Initialize();
			ShopShieldViewSetModel.Initialize();
			ShieldInfoSetModel.Initialize();
			entityMenuSetModel.Initialize();

			ChangeAmbienceSignal.Dispatch();
		}
	}
}

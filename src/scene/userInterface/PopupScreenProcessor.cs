/*
 * Tracks which popup states are open and raises LoadPopup or UnloadPopup when a command opens,
 * closes or toggles one. Commands are resolved to states through a map filled by
 * CreateCommandToStateEntry, and an unmapped command resolves to UserInterfaceStateType.None,
 * which is then loaded or unloaded like any other state.
 */
using System;
using System.Collections.Generic;

namespace jalnemex.strategy.scene.userInterface
{
	public class PopupScreenProcessor
	{
		public event Action<UserInterfaceStateType> LoadPopup;
		public event Action<UserInterfaceStateType> UnloadPopup;

		private List<UserInterfaceStateType> _loadedPopups = new List<UserInterfaceStateType>();

		private Dictionary<UserInterfaceCommandType, UserInterfaceStateType> _commandToStateMap = new Dictionary<UserInterfaceCommandType, UserInterfaceStateType>();

		internal void ClosePopup(UserInterfaceCommandType command)
		{
			var type = (_commandToStateMap.ContainsKey(command)) ? _commandToStateMap[command] : UserInterfaceStateType.None;
			UnloadPopupRequest(type);
		}

		internal void TogglePopup(UserInterfaceCommandType command)
		{
			var type = (_commandToStateMap.ContainsKey(command)) ? _commandToStateMap[command] : UserInterfaceStateType.None;
			// Toggling goes by membership in the loaded list: absent means load, present means
			// unload.
			if (!_loadedPopups.Contains(type))
			{
				LoadPopupRequest(type);
			}
			else
			{
				UnloadPopupRequest(type);
			}
		}

		private void LoadPopupRequest(UserInterfaceStateType type)
		{
			// The Contains guard keeps each state listed once, so a repeated load raises no second
			// event.
			if (!_loadedPopups.Contains(type))
			{
				_loadedPopups.Add(type);

				if (LoadPopup != null)
				{
					LoadPopup(type);
				}
			}
		}

		private void UnloadPopupRequest(UserInterfaceStateType type)
		{
			if (_loadedPopups.Contains(type))
			{
				_loadedPopups.Remove(type);

				if (UnloadPopup != null)
				{
					UnloadPopup(type);
				}
			}
		}

		internal void CreateCommandToStateEntry(UserInterfaceCommandType command, UserInterfaceStateType state)
		{
			// Dictionary.Add throws if the command is already mapped.
			_commandToStateMap.Add(command, state);
		}
	}
}

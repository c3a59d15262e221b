/*
 * Shows troop view data in child UnitPanels collected once in Awake and raises TroopsSelected with
 * a clicked panel's entity ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
	public class BattleUnitsView : strange.extensions.mediation.impl.View
	{
		public class ViewData
		{
			public Sprite TroopIcon;
			public int Count;
			public bool Selected;
			public int Level;
			public int EntityId;
		}

		public event Action<int> TroopsSelected;

		[SerializeField] private GameObject Content;

		private UnitPanel[] _panels;

		void Awake()
		{
			_panels = Content.GetComponentsInChildren<UnitPanel>();

			for (int i = 0; i < _panels.Length; i++)
			{
				UnitPanel panel = _panels[i];
				panel.UnitPanelClicked += UnitPanelOnUnitPanelClicked;
			}
		}

		private void UnitPanelOnUnitPanelClicked(UnitPanel panel)
		{
			// Panels with an ID of zero or below raise no selection.
			if (panel.EntityId > 0)
			{
				TroopsSelected?.Invoke(panel.EntityId);
			}
		}

		public void SetViewDatas(List<ViewData> viewDatas)
		{
			// Data beyond the number of panels is dropped.
			for (int i = 0; i < viewDatas.Count; i++)
			{
				var viewData = viewDatas[i];
				if (_panels.Length > i)
				{
					var panel = _panels[i];
					panel.Setup(viewData);
				}
			}

			// Panels past the data count are hidden; with 5 panels and 3 entries, panels 3 and 4
			// are deactivated.
			for (int i = 0; i < _panels.Length; i++)
			{
				var panel = _panels[i];
				panel.SetActive(i < viewDatas.Count);
			}
		}
	}
}

/*
 * Turns off both entity selection and deselection in the shared entity set model; the select and
 * deselect commands check these flags and do nothing while they are false.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
	public class DisableEntitySelectionAndDeselectionCommand : Command
	{
		[Inject]
		public EntitySetModel entitySetModel{ get; set; }
		public override void Execute ()
		{
			Debug.Log ("DisableEntitySelectionAndDeselectionCommand");

			entitySetModel.EntitySelectionEnabled = false;
			entitySetModel.EntityDeselectionEnabled = false;
		}
	}
}

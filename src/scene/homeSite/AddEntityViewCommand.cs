/*
 * Command that forwards its injected entity ID through EntityViewAddedSignal, which
 * EntitySetMediator answers by building that entity's view.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.entity;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class AddEntityViewCommand : Command
	{
		[Inject] public int EntityID { get; set; }
		[Inject] public EntityViewAddedSignal EntityViewAddedSignal { get; set; }

		public override void Execute()
		{
			EntityViewAddedSignal.Dispatch(EntityID);
		}
	}
}

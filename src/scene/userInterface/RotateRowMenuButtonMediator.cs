/*
 * Shows the rotate-row button only for a multi-selection or once a wall row is selected; nothing
 * here hides it again later.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class RotateRowMenuButtonMediator : Mediator
	{
		[Inject]
		public RotateRowMenuButtonView View { get; set; }

		[Inject]
		public WallRowSelectedSignal WallRowSelectedSignal { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			// Subscribed before the visibility check, so a later row selection can show a button
			// hidden here.
			WallRowSelectedSignal.AddListener(HandleWallRowSelectedSignal);

			if (!EntityService.IsMultiSelected())
			{
				View.Hide();
			}
		}

		public override void OnRemove()
		{
			base.OnRemove();

			WallRowSelectedSignal.RemoveListener(HandleWallRowSelectedSignal);
		}

		private void HandleWallRowSelectedSignal()
		{
			UnityEngine.Debug.Log("HandleWallRowSelectedSignal");

			View.Show();
		}
	}
}

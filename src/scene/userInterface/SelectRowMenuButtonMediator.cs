/*
 * Hides the select-row button for a multi-selection, for an entity outside any wall row, and when
 * a wall row gets selected.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class SelectRowMenuButtonMediator : Mediator
	{
		[Inject]
		public SelectRowMenuButtonView View { get; set; }

		[Inject]
		public WallRowSelectedSignal WallRowSelectedSignal { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public WallService WallService { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			// Multi-selection is checked first; BelongsToRow is then asked about the single
			// selected entity.
			if (EntityService.IsMultiSelected() || !WallService.BelongsToRow(EntityService.GetSelectedEntityID()))
			{
				View.Hide();
			}

			WallRowSelectedSignal.AddListener(HandleWallRowSelectedSignal);
		}

		public override void OnRemove()
		{
			base.OnRemove();

			WallRowSelectedSignal.RemoveListener(HandleWallRowSelectedSignal);
		}

		private void HandleWallRowSelectedSignal()
		{
			UnityEngine.Debug.Log("HandleWallRowSelectedSignal");

			View.Hide();
		}
	}
}

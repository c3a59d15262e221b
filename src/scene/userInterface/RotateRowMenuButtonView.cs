/*
 * Activates or deactivates its own GameObject for RotateRowMenuButtonMediator.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class RotateRowMenuButtonView : View
	{
		protected override void OnEnable()
		{
			base.OnEnable();
		}

		internal void Hide()
		{
			this.transform.gameObject.SetActive(false);
			
		}

		internal void Show()
		{
			this.transform.gameObject.SetActive(true);
		}
	}
}

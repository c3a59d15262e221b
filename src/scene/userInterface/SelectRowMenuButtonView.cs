/*
 * Deactivates its own GameObject when SelectRowMenuButtonMediator asks it to hide.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class SelectRowMenuButtonView : View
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
			this.transform.gameObject.SetActive(false);
		}
	}
}

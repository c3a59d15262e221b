/*
 * A group view holding one SpeedupPanelItem row per token view data.
 */
using jalnemex.core.ui;

	public class SpeedupTokenPanel : UIGroupView<SpeedupPanelItem.ViewData>
	{
	}

/*
 * Main window part whose close and background buttons both raise "CLOSE". It renders nothing from
 * its state.
 */
using jalnemex.core.ui;
using UnityEngine;
using UnityEngine.UI;

	public partial class SpeedupTokenWindowMain : UIView<SpeedupTokenWindowMain.SpeedupTokenWindowMainData>
	{		
		[SerializeField] public Button CloseButton;
		
		[SerializeField] public Button BackgroundButton;

		private void Awake()
		{
			CloseButton.TrySubscribe(this, "CLOSE");
			BackgroundButton.TrySubscribe(this, "CLOSE");
		}

		public override void Render()
		{
		}
	}

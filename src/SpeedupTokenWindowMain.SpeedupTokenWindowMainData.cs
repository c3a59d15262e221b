	public partial class SpeedupTokenWindowMain
	{
		/// <summary>
		/// The main part of the window shows nothing from data: its close buttons only send events.
		/// </summary>
		public struct SpeedupTokenWindowMainData
		{
		}
	}

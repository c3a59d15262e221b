/*
 * Top-level speed-up token window that splits its state among three child views: Main, the token
 * list and the header. UI events from all three reach listeners through one combined dispatcher.
 */
using System.Collections.Generic;
using jalnemex.core.ui;
using UnityEngine;

	public class SpeedupTokenWindow : UIWindow<SpeedupTokenWindow.SpeedupTokenWindowData>
	{
		public SpeedupTokenWindowMain Main;

		public SpeedupTokenPanel TokenPanels;

		public SpeedupPanelHat Hat;
		
		protected IEventDispatcher<UIEventArgs> _eventDispatcher;
		
		public override IEventDispatcher<UIEventArgs> EventDispatcher
		{
			get
			{
				// Built on first access and then cached, so all three child references must be
				// assigned before anything reads EventDispatcher.
				return _eventDispatcher
				       ?? (_eventDispatcher =
					       new UIEventDispatcherProxy<UIEventArgs>
					       {
						       Dispatchers = new List<IEventDispatcher<UIEventArgs>> {
						       	TokenPanels.UIEventDispatcher,
						       	Main.UIEventDispatcher,
						       	Hat.UIEventDispatcher}
					       });
			}
		}

		public override void SetState(SpeedupTokenWindowData state)
		{
			base.SetState(state);
			TokenPanels.SetState(state.PanelDatas);
			Main.SetState(state.MainData);
			Hat.SetState(state.HatData);
		}
		
		public class SpeedupTokenWindowData
		{
			public SpeedupTokenWindowMain.SpeedupTokenWindowMainData MainData;
			
			public List<SpeedupPanelItem.ViewData> PanelDatas;
			
			public SpeedupPanelHat.ViewData HatData;
		}
	}

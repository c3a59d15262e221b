/*
 * While registered, the update button opens the Android store listing for
 * Config.General.StoreId_Android through Application.OpenURL.
 */
using strange.extensions.mediation.impl;
using jalnemex.core.collections;
using UnityEngine;
using jalnemex.strategy.config;
using jalnemex.core.ui;
namespace jalnemex.strategy.scene.userInterface
{
	public class UpdateGameMediator : Mediator
	{

		[Inject]
		public UpdateGameView View { get; set; }

		[Inject]
		public jalnemex.strategy.config.Config Config { get; set; }

		public override void OnRegister()
		{
            View.UpdateButton.onClick.AddListener(HandleClickUpdate);
        }

		public override void OnRemove()
		{
            View.UpdateButton.onClick.RemoveListener(HandleClickUpdate);
		}

		/// <summary>
		/// The store id is appended to the market URL prefix without escaping.
		/// </summary>
		void HandleClickUpdate () 
		{
			Application.OpenURL("market://details?id=" + Config.General.StoreId_Android);
        }
	}
}

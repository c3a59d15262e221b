/*
 * Stamps the moment focus was lost, posts telemetry, requests a model save and then lets the HTTP
 * service handle the blur.
 */
using System;
using jalnemex.strategy.http;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.application.contorller
{
    public class WaitFocusCommand : Command
    {
        [Inject]
        public ApplicationModel ApplicationModel { get; set; }

		[Inject]
		public HttpService HttpService{ get; set; }

		[Inject]
		public SaveApplicationModelSignal SaveApplicationModelSignal { get; set; }

        [Inject]
        public Telemetry Telemetry { get; set; }

        public override void Execute()
        {
            // RegainFocusCommand subtracts this stamp from the current time to measure how long
            // the blur lasted.
            ApplicationModel.FocusLost = System.DateTime.Now;
			Telemetry.AppLostFocus ();
			Telemetry.Post ();
			this.SaveApplicationModelSignal.Dispatch ();

			HttpService.HandleBlur();
        }
    }
}

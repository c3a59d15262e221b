/*
 * Marks the first launch as handled, stamps the creation time, zeroes play time and starts the
 * session count at one, then requests a save of the model.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.application.contorller
{
    public class ApplicationLoadedForFirstTimeCommand : Command
    {
        [Inject]
        public ApplicationModel ApplicationModel{ get; set; }

		[Inject]
		public SaveApplicationModelSignal SaveApplicationModelSignal{ get; set; }

		public override void Execute()
		{
			this.ApplicationModel.LoadedForFirstTime = false;
			this.ApplicationModel.CreatedTime = System.DateTime.Now;
			this.ApplicationModel.GameplayTimeInSeconds = 0;
			this.ApplicationModel.Sessions = 1;

			// Saving at once means the next load reads LoadedForFirstTime as false instead of the
			// first-launch default.
			SaveApplicationModelSignal.Dispatch();
		}
    }
}

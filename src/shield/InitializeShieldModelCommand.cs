/*
 * Initializes the shield set model. If no shield instance exists afterwards, it loads the default
 * shield model and dispatches a save for it.
 */
using System;
using strange.extensions.command.impl;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;

namespace jalnemex.strategy.shield
{
	public class InitializeShieldModelCommand : Command
	{
		[Inject]
		public ShieldSetModel ShieldSetModel { get; set; }	

		[Inject]
		public SaveShieldSetModelSignal SaveShieldSetModelSignal { get; set; }

		public override void Execute ()
		{
			ShieldSetModel.Initialize ();

            if (ShieldSetModel.ShieldInstance == null)
            {
			    ShieldSetModel.LoadDefaultShieldModel ();
				SaveShieldSetModelSignal.Dispatch ();
            }
        }
	}
}

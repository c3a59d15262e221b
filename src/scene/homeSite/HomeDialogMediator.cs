/*
 * Hides the home site's grouped dialogs while a tutorial is active and shows them again when it
 * finishes. It does this by forwarding TutorialActiveSignal and TutorialFinishedSignal to
 * HomeDialogView.SetDialogsActive.
 */
using System;
using jalnemex.core.extensions;
using jalnemex.core.ui;
using jalnemex.strategy.core;
using jalnemex.strategy.services;
using jalnemex.strategy.entity;
using jalnemex.strategy.missions;
using jalnemex.core.pools;
using Object = UnityEngine.Object;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.health;
using jalnemex.core.repositories;
using jalnemex.strategy.scene.site;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class HomeDialogMediator : Mediator
	{
		[Inject]
		public HomeDialogView View { get; set; }

        [Inject]
        public Tutorial Tutorial { get; set; }

        [Inject]
        public TutorialActiveSignal TutorialActiveSignal { get; set; }

        [Inject]
        public TutorialFinishedSignal TutorialFinishedSignal { get; set; }

		public override void OnRegister()
		{
			TutorialFinishedSignal.AddListener(HandleTutorialFinished);
			TutorialActiveSignal.AddListener(HandleTutorialActive);
		}

		public override void OnRemove()
		{
			TutorialActiveSignal.RemoveListener(HandleTutorialActive);
			TutorialFinishedSignal.RemoveListener(HandleTutorialFinished);
		}

		void HandleTutorialActive()
		{
			// Both handlers only pass a flag to the view; neither rebuilds nor repositions any
			// dialog.
			View.SetDialogsActive(false);
		}

		void HandleTutorialFinished()
		{
			View.SetDialogsActive(true);
		}
	}
}

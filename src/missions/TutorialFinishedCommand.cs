/*
 * Once the tutorial is no longer active, waits two configured delays in parallel, then opens the
 * special offers window and activates the special quest panel. Retain keeps the command alive
 * while both coroutines run. Each coroutine clears its own handle, and whichever finishes second
 * calls Release. Nothing happens while the tutorial is still active.
 */
using jalnemex.strategy.specialOffers;
using strange.extensions.command.impl;
using UnityEngine;
using Coroutine = UnityEngine.Coroutine;

namespace jalnemex.strategy.missions
{
	public class TutorialFinishedCommand : Command
	{
		#region Fields
		[Inject]
		public SpecialOffersService SpecialOffersService { get; set; }
		
		[Inject]
		public Tutorial Tutorial { get; set; }

		[Inject]
		public Quests Quests { get; set; }

		[Inject]
		public UpdateSpecialQuestPanelSignal UpdateSpecialQuestPanelSignal { get; set; }
		
		[Inject]
		public ICoroutineRunner CoroutineRunner { get; set; }

		[Inject]
		public config.Config Config { get; set; }

		private Coroutine _coroutine1;
		private Coroutine _coroutine2;
		#endregion

		#region Public functions
		public override void Execute()
		{
			if (!Tutorial.Active)
			{
				Retain();//we ensure that this execute wait until all the Coroutines are complete

				_coroutine1 = CoroutineRunner.StartCoroutine(SpecialOffersDelay());
				_coroutine2 = CoroutineRunner.StartCoroutine(SpecialQuestPanelDelay());
			}
		}
		#endregion

		#region Private functions
		private System.Collections.IEnumerator SpecialOffersDelay()
		{
			yield return new WaitForSeconds(Config.General.SpecialOffersFirstSessionDelay);
			CoroutineRunner.StopCoroutine(_coroutine1);
			_coroutine1 = null;
			SpecialOffersService.OpenWindow(false);

			// Both handles start non-null, so only the later of the two coroutines finds the other
			// handle cleared and releases the command.
			if (_coroutine2==null)
			{
				Release();
			}
		}

		private System.Collections.IEnumerator SpecialQuestPanelDelay()
		{
			yield return new WaitForSeconds(Config.General.SpecialQuestButtonDelay);
			CoroutineRunner.StopCoroutine(_coroutine2);
			Quests.SpecialQuestPanelActive = true;
			_coroutine2 = null;
			UpdateSpecialQuestPanelSignal.Dispatch();

			if (_coroutine1==null)
			{
				Release();
			}
		}
		#endregion
	}
}

/*
 * Running this command changes no state, because Execute has an empty body; it still receives
 * Tutorial, Missions, Quests and SpecialOffersService by injection.
 */
using jalnemex.strategy.missions;
using jalnemex.strategy.specialOffers;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class LoadingFinishedCommand : Command
	{
		[Inject] public Tutorial                  Tutorial                 { get; set; }
		[Inject] public Missions                  Missions                 { get; set; }
		[Inject] public Quests                    Quests                   { get; set; }
		[Inject] public SpecialOffersService      SpecialOffersService     { get; set; }

		public override void Execute()
		{

		}
	}
}

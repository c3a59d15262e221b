/*
 * Base mediator that only gathers injected services for animation mediators: the entity set, the
 * entity currency signal, the resource provider, the map and buildings. Subclasses such as
 * BattleAnimationMediator use them to place effects.
 */
using strange.extensions.mediation.impl;
using jalnemex.core.pools;
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using jalnemex.strategy.scene.map;

namespace jalnemex.strategy.animation
{
	public class AnimationMediator : Mediator
	{
		#region Injections

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityCurrencyAnimationSignal EntityCurrencyAnimationSignal { get; set; }

		[Inject]
		public IResourceProvider ResourceProvider { get; set; }
	
		[Inject]
		public MapService MapService { get; set; }   

		[Inject]
		public BuildingService BuildingService { get; set; }     

		#endregion
	}
}

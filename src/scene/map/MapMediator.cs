/*
 * Connects map state to MapView. Border timings are set at registration. When MapInitializedSignal
 * fires, the view receives the matrix, map size, tile size and offsets, and then Initialize loads
 * the background images. Tile touches select a tile. Entity selection and border changes show the
 * entity border only while no purchase is in progress.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.map
{
	public class MapMediator : Mediator
	{
		[Inject] public MapView           View                 { get; set; }
		[Inject] public MapModel          MapModel             { get; set; }
		[Inject] public PurchaseModel     PurchaseModel        { get; set; }
		[Inject] public EntityBorderModel EntityBorderModel    { get; set; }
		[Inject] public EntitySelectedSignal       EntitySelectedSignal    { get; set; }
		[Inject] public MapInitializedSignal          MapInitializedSignal          { get; set; }
		[Inject] public MapTileTouchEndedSignal       MapTileSelectedSignal       { get; set; }
		[Inject] public EntityBorderChangedSignal       EntityBorderChangedSignal       { get; set; }

		public override void OnRegister()
		{
			// The durations are set before any listener is added, so every border displayed later
			// already uses the model's timings.
			View.SetBorderDurations( EntityBorderModel.FadeInDuration, EntityBorderModel.FadeOutDuration,
									 EntityBorderModel.StayDurationInHomesite );
			MapInitializedSignal.AddListener( HandleMapInitializedSignal );
			EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
			MapTileSelectedSignal.AddListener(HandleMapTileSelectedSignal);
			EntityBorderChangedSignal.AddListener(HandleEntityBorderChangedSignal);
		}

		public override void OnRemove()
		{
			MapInitializedSignal.RemoveListener( HandleMapInitializedSignal );
			EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
			MapTileSelectedSignal.RemoveListener(HandleMapTileSelectedSignal);
			EntityBorderChangedSignal.RemoveListener(HandleEntityBorderChangedSignal);
		}

		private void HandleMapInitializedSignal()
		{
			// Every setter runs before Initialize, which comes last and receives the background
			// image paths.
			View.SetMatrix( MapModel.Matrix );
			View.SetMapSize( MapModel.ColumnCount, MapModel.RowCount );
			View.SetTileSize( MapModel.TileWidthWorld, MapModel.TileHeightWorld );
			View.SetMovementOrderOffset( MapModel.MovementOrderOffset );
			View.SetEntityPivotCoordinateOffset( MapModel.EntityPivotCoordinateOffset );
			View.Initialize( MapModel.BackgroundModel.ImagePaths );
		}

		private void HandleMapTileSelectedSignal( Vector2 tileCoordinates )
		{
			View.SelectTile(tileCoordinates);
		}

		private void HandleEntitySelectedSignal(int entityID)
		{
			View.DisplayBorder( !PurchaseModel.Purchasing );
		}

		private void HandleEntityBorderChangedSignal()
		{
			// A changed border is rebuilt from the model's mask and descriptions before
			// DisplayBorder, so the display uses the new shape.
			View.CreateBorder( EntityBorderModel.Mask, EntityBorderModel.Descriptions );
			View.DisplayBorder( !PurchaseModel.Purchasing );
		}
	}
}

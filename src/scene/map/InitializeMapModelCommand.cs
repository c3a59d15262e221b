/*
 * Sets up the MapModel's isometric geometry and empty collections, deserializes the background,
 * tile and placement-mask files into it, and then dispatches MapInitializedSignal. The matrix,
 * SinNegativeAlpha and tile world sizes computed here are what the touch commands use to turn
 * world positions into tiles, so they must be set before touches are handled.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.map
{
	public class InitializeMapModelCommand : Command
	{
		[Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
		[Inject] public MapModelDeserializer MapModelDeserializer { get; set; }

		[Inject] public MapModel MapModel { get; set; }
		[Inject] public MapInitializedSignal MapInitializedSignal { get; set; }

		public override void Execute()
		{
			Initialize();
			MapInitializedSignal.Dispatch();
		}

		public void Initialize()
		{
			MapModel.TileWidthIso = 64;
			MapModel.TileHeightIso = 48;
			MapModel.Alpha = 42.0f;
			MapModel.Beta = -45.0f;
			// This factor is shared with the touch commands, which apply the same step, z = y *
			// factor, before inverting the matrix.
			MapModel.SinNegativeAlpha = Mathf.Sin(-MapModel.Alpha);

			Matrix4x4 matrix4X = new Matrix4x4();
			matrix4X.SetTRS(Vector3.zero, Quaternion.Euler(MapModel.Alpha, 0f, 0f), Vector3.one);

			Matrix4x4 matrix4Y = new Matrix4x4();
			matrix4Y.SetTRS(Vector3.zero, Quaternion.Euler(0f, 0f, MapModel.Beta), Vector3.one);

			// Applied to a point, the product rotates about Z by Beta first and then tilts about X
			// by Alpha.
			MapModel.Matrix = matrix4X * matrix4Y;

			Vector3 vec = new Vector3(MapModel.TileWidthIso * .5f, MapModel.TileHeightIso * .5f, 0f);

			vec.z = vec.y * MapModel.SinNegativeAlpha;
			Vector3 point = MapModel.Matrix.inverse.MultiplyPoint(vec);

			// Half a tile's iso size, run back through the projection, gives the world tile size
			// after scaling by 0.01. Width and height share this one value.
			MapModel.TileWidthWorld = MapModel.TileHeightWorld = point.magnitude * .01f;

			MapModel.SelectedEntityTileCoordinates = new List<Vector2>();

			MapModel.EntityPivotCoordinateOffset = new Dictionary<Int32, Vector2>(jalnemex.core.collections.IntEqualityComparer.Default);

			// Adds keys 1 to 5 with offsets (1, 1) through (5, 5).
			for (Int32 i = 1; i < 6; i++)
			{
				MapModel.EntityPivotCoordinateOffset.Add(i, new Vector2(i, i));
			}

			// The deserializer receives the three files in this order: background, tiles,
			// placement mask.
			List<String> assetMapBackground = new List<String>()
			{
				ResourceLoaderService.LoadFile(ResourceType.MapBackgroundModel),
				ResourceLoaderService.LoadFile(ResourceType.MapTiles),
				ResourceLoaderService.LoadFile(ResourceType.MapPlacementMask),
			};

			MapModelDeserializer.Deserialize(assetMapBackground, MapModel);
		}
	}

	public class MapInitializedSignal : Signal
	{ }
}

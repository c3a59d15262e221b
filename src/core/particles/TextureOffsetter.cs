/*
 * Steps a material through a grid of sprite frames, at most once per SecondsBetweenUpdates. It
 * sets the texture scale to one cell and the offset to the current cell, then advances the frame
 * index and wraps it. Reset returns to frame 0 and makes the next Update run immediately.
 */
using UnityEngine;
using System;

namespace jalnemex.strategy.core.particles
{
	public class TextureOffsetter
	{
		public Material Material;
		public int Rows;
		public int Columns;
		public float SecondsBetweenUpdates;
		public DateTime NextUpdate;

		public int CurrentIndex { get; protected set; }

		public void Update()
		{
			if (NextUpdate > DateTime.Now) return;

			NextUpdate = DateTime.Now.AddSeconds(SecondsBetweenUpdates);

			// The row is index / Columns as an integer and the column is index % Columns, each
			// scaled to a 0..1 offset. With 4 columns, 2 rows and index 5, the offset is (0.25,
			// 0.5).
			var weight = (float) (CurrentIndex/Columns)/(float) Rows;
			var height = (CurrentIndex%(float) Columns)/Columns;
			Material.mainTextureScale = new Vector2(1f/Columns, 1f/Rows);
			Material.mainTextureOffset = new Vector2(height, weight);
			// Wraps to 0 after the last cell, Rows × Columns − 1.
			if (CurrentIndex < (Rows*Columns) - 1)
			{
				CurrentIndex++;
			}
			else
			{
				CurrentIndex = 0;
			}
		}

		public void Reset()
		{
			CurrentIndex = 0;
			NextUpdate = DateTime.MinValue;
		}
	}
}

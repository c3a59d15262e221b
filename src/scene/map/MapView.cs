using System.Collections.Generic;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.map
{
	/// <summary>
	/// Draws the map: its background images, the selected tile and the border around the entities.
	/// The border is shown on request and hidden again after its fade-in and stay durations.
	/// Tile (x, y) lies at Matrix * (x * tile width, -y * tile height), as MapService places it.
	/// </summary>
	public class MapView : View
	{
		/// <summary>
		/// Parent of the background images; this view's own transform when not set in the prefab.
		/// </summary>
		public Transform BackgroundRoot;

		/// <summary>
		/// Parent of the border tiles, shown and hidden as a whole; a child "Border" is made when not
		/// set in the prefab.
		/// </summary>
		public Transform BorderRoot;

		private float _fadeInDuration;
		private float _fadeOutDuration;
		private float _stayDuration;
		private Matrix4x4 _matrix;
		private int _columnCount;
		private int _rowCount;
		private float _tileWidth;
		private float _tileHeight;
		private int _movementOrderOffset;
		private Dictionary<int, Vector2> _entityPivotCoordinateOffset;
		private readonly List<GameObject> _borderTiles = new List<GameObject>();
		private Tween _hideBorder;

		public Vector2 SelectedTile { get; private set; }

		public bool BorderVisible { get; private set; }

		public void SetBorderDurations(float fadeInDuration, float fadeOutDuration, float stayDuration)
		{
			_fadeInDuration = fadeInDuration;
			_fadeOutDuration = fadeOutDuration;
			_stayDuration = stayDuration;
		}

		public void SetMatrix(Matrix4x4 matrix)
		{
			_matrix = matrix;
		}

		public void SetMapSize(int columnCount, int rowCount)
		{
			_columnCount = columnCount;
			_rowCount = rowCount;
		}

		public void SetTileSize(float tileWidth, float tileHeight)
		{
			_tileWidth = tileWidth;
			_tileHeight = tileHeight;
		}

		public void SetMovementOrderOffset(int movementOrderOffset)
		{
			_movementOrderOffset = movementOrderOffset;
		}

		public void SetEntityPivotCoordinateOffset(Dictionary<int, Vector2> entityPivotCoordinateOffset)
		{
			_entityPivotCoordinateOffset = entityPivotCoordinateOffset;
		}

		/// <summary>
		/// One sprite per background image, in key order of the paths.
		/// </summary>
		public void Initialize(Dictionary<int, string> imagePaths)
		{
			var root = BackgroundRoot != null ? BackgroundRoot : transform;
			var keys = new List<int>(imagePaths.Keys);
			keys.Sort();
			for (int i = 0; i < keys.Count; i++)
			{
				var image = new GameObject("Background" + keys[i]);
				image.transform.SetParent(root, false);
				image.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imagePaths[keys[i]]);
			}
		}

		public void SelectTile(Vector2 tileCoordinates)
		{
			SelectedTile = tileCoordinates;
		}

		/// <summary>
		/// Rebuilds the border: each cell of the mask with a border shape (its value as a
		/// CardinalPointType) gets that shape's prefab.
		/// </summary>
		public void CreateBorder(int[] mask, Dictionary<CardinalPointType, TileImmutableViewModel> descriptions)
		{
			for (int i = 0; i < _borderTiles.Count; i++)
			{
				Destroy(_borderTiles[i]);
			}
			_borderTiles.Clear();

			var root = GetBorderRoot();
			for (int index = 0; index < mask.Length; index++)
			{
				TileImmutableViewModel description;
				if (mask[index] <= 0 || !descriptions.TryGetValue((CardinalPointType)mask[index], out description))
				{
					continue;
				}

				var prefab = Resources.Load<GameObject>(description.Prefab);
				if (prefab == null)
				{
					continue;
				}

				var tile = Instantiate(prefab, root);
				var position = new Vector2((index % _columnCount) * _tileWidth, -(index / _columnCount) * _tileHeight);
				tile.transform.position = _matrix.MultiplyPoint(position);
				_borderTiles.Add(tile);
			}
			root.gameObject.SetActive(BorderVisible);
		}

		/// <summary>
		/// Showing the border keeps it for the fade-in and stay durations, then hides it.
		/// </summary>
		public void DisplayBorder(bool visible)
		{
			if (_hideBorder != null)
			{
				_hideBorder.Kill();
				_hideBorder = null;
			}

			SetBorderVisible(visible);
			if (visible)
			{
				_hideBorder = DOVirtual.DelayedCall(_fadeInDuration + _stayDuration, () => SetBorderVisible(false));
			}
		}

		private void SetBorderVisible(bool visible)
		{
			BorderVisible = visible;
			GetBorderRoot().gameObject.SetActive(visible);
		}

		private Transform GetBorderRoot()
		{
			if (BorderRoot == null)
			{
				BorderRoot = new GameObject("Border").transform;
				BorderRoot.SetParent(transform, false);
			}
			return BorderRoot;
		}
	}
}

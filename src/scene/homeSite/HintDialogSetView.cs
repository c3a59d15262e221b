/*
 * Creates arrow-hint dialogs from a Resources prefab, keeps one per entity ID and places them over
 * the map with the map and sorting services. AddHint creates a hint and then positions it without
 * the movement order offset. RemoveHint passes removal to the inherited DestroyDialog.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using UnityEngine;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.scene.site;

namespace jalnemex.strategy.scene.homesite
{
	public class HintDialogSetView : EntityDialogSetView
	{
		
		[SerializeField]
		public GameObject HintPrefab;
		
		[SerializeField]
		public Vector3 Offset;
		
		public void AddHint(int entityId, int entitySize,Vector2 position,string dialogPrefabPath)
		{
			CreateDialog(entityId, DialogType.ArrowHint,dialogPrefabPath);
			RepositionDialog(entityId, entitySize, position,false);
		}

		public void RemoveHint(int entityId)
		{
			DestroyDialog(entityId);
		}

		protected override void CreateDialog(int entityID, DialogType dialogType,string dialogPrefabPath)
		{
			// Creating a hint for an entity that already has one does nothing.
			if(!dialogGameObjects.ContainsKey(entityID))
			{
				var dialogPrefab = Resources.Load<GameObject>(dialogPrefabPath);
				var dialog = Instantiate(dialogPrefab) as GameObject;
				dialog.transform.SetParent(transform);
				dialog.transform.rotation = Quaternion.identity;
				// The clone sits under this view with identity rotation, zero local position and
				// the prefab's own scale.
				dialog.transform.localScale = dialogPrefab.transform.localScale;
				dialog.transform.localPosition = Vector3.zero;
				dialogGameObjects.Add(entityID, dialog);

				if(!dialogGameObjectPool.ContainsKey(dialogType))
				{
					dialogGameObjectPool.Add(dialogType, new List<GameObject>());
				}

				// The new hint is also added to the pool list for its dialog type; that list is
				// created on first use.
				dialogGameObjectPool[dialogType].Add(dialog);
			}
		}

		internal override void RepositionDialog(int entityID, int entitySize, Vector2 coordinates, bool useOrderOffset = true)
		{
			if (dialogGameObjects != null)
            {
                // Placement is skipped until the map service, its model and non-zero tile sizes
                // are all available.
                if (dialogGameObjects.ContainsKey(entityID) && _mapService != null && _mapService.MapModel != null && _mapService.MapModel.TileWidthWorld != 0 && _mapService.MapModel.TileHeightWorld != 0)
                {
                    var coordinateOffset = _mapService.GetCoordinateOffset(entitySize);
                    // Sorting uses the coordinates shifted by the size offset, while the world
                    // position uses the raw coordinates plus Offset.
                    Vector2 coordinatesWithOffset = coordinates + coordinateOffset;

                    var position = _mapService.GetPosition(coordinates);
                    position += Offset;

                    int order = _sortingOrderService.GetOrder(coordinatesWithOffset, 0);

                    if (useOrderOffset)
                    {
                        order += _mapService.GetMovementOrderOffset();
                    }

                    Transform dialogTransform = dialogGameObjects[entityID].transform;
                    // Z is forced to 0, so the z component of Offset has no effect.
                    dialogTransform.position = new Vector3(position.x, position.y, 0);
                    _sortingOrderService.UpdateSortingOrder(order, 9999, dialogTransform);

                }
            }
		}
	}
}

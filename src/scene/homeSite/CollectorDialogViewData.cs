/*
 * Plain data record holding what a collector dialog needs: the entity, its size and view
 * coordinates, collector model, storage state, dialog prefab path and icon.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.storage;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class CollectorDialogViewData
	{
		public int EntityID;
		public int EntitySize;
		public DialogType DialogType;
		public Vector2 EntityViewCoordinates;
		public CollectorMutableModel CollectorMutableModel;
		public string DialogPrefabPath;
		public StorageStateType StorageState;
		public Sprite Icon;
	}
}

/*
 * Holds the info dialog GameObjects for entities and handles their reuse, creation, placement and
 * showing and hiding, on top of EntityDialogSetView. UpdateEntityInfoDialogView takes a pooled
 * dialog or creates one. It keeps each entity's EntityInfoDialogView component in a dictionary
 * keyed by entity ID, then repositions and toggles the dialog. The text setters act only on
 * entities already in that dictionary.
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
	public class EntityInfoDialogSetView : EntityDialogSetView
	{
		private Dictionary<int,EntityInfoDialogView> entityInfoDialogViews = new Dictionary<int, EntityInfoDialogView>();
		
		internal void SetUpEntityInfoView(int entityID, string entityName,string levelText,int level)
		{
			if(entityInfoDialogViews.ContainsKey(entityID))
			{
				entityInfoDialogViews[entityID].SetEntityName(entityName);
				entityInfoDialogViews[entityID].SetLevel(levelText,level);
			}
		}

		internal void SetLevelTextVisibilty(int entityID,bool state)
		{
			if(entityInfoDialogViews.ContainsKey(entityID))
			{
				entityInfoDialogViews[entityID].SetLevelTextVisibility(state);
			}
		}

		internal void UpdateEntityInfoDialogView(EntityMutableModel entity,int entitySize,bool isVisible,bool isIdleState,DialogType dialogType,string dialogPrefabPath)
		{
			int entityID = entity.ID;
			Vector2 coordinates = entity.Coordinates;

			GameObject dialogGameObject = null;
			
			// A missing dialog is taken from the pool first, and a new one is created only when it
			// must be shown, so hiding an entity that never had a dialog creates nothing.
			if(!dialogGameObjects.ContainsKey(entityID))
			{
				dialogGameObject = GetDialog(dialogType);
				if(dialogGameObject == null && isVisible)
				{
					CreateDialog(entityID,dialogType,dialogPrefabPath);
				}
				else if (dialogGameObject != null)
				{
					dialogGameObjects[entityID] = dialogGameObject;
					entityInfoDialogViews[entityID] = (dialogGameObject.GetComponent<EntityInfoDialogView>());
					entityInfoDialogViews[entityID].SetEntityID(entityID);
				}
			}

			RepositionInfoDialog(entityID,entitySize,coordinates,isIdleState,false);

			// Showing activates the GameObject before ToggleActive runs. Hiding leaves it active
			// and lets AnimationCallback set it to the value ToggleActive reports.
			if(isVisible)
			{
				dialogGameObjects[entityID].SetActive(isVisible);
			}

			if(entityInfoDialogViews.ContainsKey(entityID))
			{
				entityInfoDialogViews[entityID].ToggleActive(isVisible,AnimationCallback);
			}
		}

		private void AnimationCallback(int entityID,bool active)
		{
			dialogGameObjects[entityID].SetActive(active);
		}

		protected override void CreateDialog(int entityID, DialogType dialogType, string dialogPrefabPath)
		{
			base.CreateDialog(entityID, dialogType, dialogPrefabPath);
			// Relies on base.CreateDialog having stored the new GameObject in dialogGameObjects;
			// the component is registered only once per entity ID.
			if (entityInfoDialogViews.ContainsKey(entityID) == false) {
				var dialog = dialogGameObjects[entityID].GetComponent<EntityInfoDialogView> ();
				dialog.SetEntityID (entityID);
				entityInfoDialogViews.Add (entityID, dialog);
			}
		}

		internal void RepositionInfoDialog(int entityID, int entitySize, Vector2 coordinates, bool isIdleState, bool useOrderOffset = true)
		{
			// Busy entities have their coordinates shifted by -0.01 on both axes before the base
			// placement, so (5, 3) becomes (4.99, 2.99).
			if(!isIdleState)
			{
				coordinates += new Vector2(-0.01f,-0.01f);
			}
            RepositionDialog(entityID, entitySize, coordinates, useOrderOffset);
		}
	}
}

/*
 * Keeps a list of BuildersDockView components pulled from entity game objects. It pushes dock
 * state from ViewData records onto every view whose EntityID matches. Only one view per entity is
 * kept: extraction first removes and destroys any earlier view for that ID, then adds the new one
 * and reparents it under this set.
 */
using jalnemex.strategy.entity.builder;
using System.Collections.Generic;
using UnityEngine;
using jalnemex.core.extensions;
using strange.extensions.mediation.impl;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.homesite
{
	public class BuildersDocksSetView : View, IEntityComponentSetView
	{
		protected readonly List<BuildersDockView> buildersDockViews;

		public BuildersDocksSetView()
		{ 
			buildersDockViews = new List<BuildersDockView>();
        }

		public void Clear()
		{
		}

		/// <summary>
		/// Game objects without a BuildersDockView are ignored.
		/// </summary>
		public void ExtractEntityComponentViewFromEntityGameObject(int entityID, GameObject entityGameObject)
		{
			var view = entityGameObject.GetComponent<BuildersDockView>();

			if (view == null)
			{
				return;
			}

			view.EntityID = entityID;
			// The new view is not in the list yet, so this removes only views already stored for
			// the ID.
			RemoveView(entityID);
			buildersDockViews.Add(view);
			entityGameObject.transform.SetParent(transform);
		}

		public void RemoveView(int entityID)
		{
			// Matches are collected first and removed in a second pass, so the list is not changed
			// while it is being scanned. Their whole game objects are destroyed.
			var removees = new List<BuildersDockView>();

			for (int i = 0; i < buildersDockViews.Count; i++)
			{
				var buildersDockView = buildersDockViews[i];
				if (buildersDockView.EntityID == entityID)
				{
					removees.Add(buildersDockView);
				}
			}

			for (int i = 0; i < removees.Count; i++)
			{
				var removedView = removees[i];
				removedView.gameObject.Destroy();
				buildersDockViews.Remove(removedView);
			}
		}

		public void UpdateViewData(List<ViewData> viewDatas)
		{
			for (int i = 0; i < viewDatas.Count; i++)
			{
				var viewData = viewDatas[i];
				UpdateViewData(viewData);
			}
		}

		/// <summary>
		/// Every view with a matching EntityID receives the state; data for an ID with no view has
		/// no effect.
		/// </summary>
		private void UpdateViewData(ViewData viewData)
		{
			for (int i = 0; i < buildersDockViews.Count; i++)
			{
				var buildersDockView = buildersDockViews[i];
				if(buildersDockView.EntityID == viewData.EntityID)
				{
					buildersDockView.UpdateState(viewData.State);
				}
			}
		}

		//------------------------------------------------------------------------------------------
		//  MARK: View Data
		//------------------------------------------------------------------------------------------
		public class ViewData
		{
			/// <summary>
			/// Selects which dock views receive State.
			/// </summary>
			public int EntityID;
			public BuildersDockStateType State;
		}
        
	}



}

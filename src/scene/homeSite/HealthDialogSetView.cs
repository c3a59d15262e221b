/*
 * In Initialize, applies each HealthDialogViewData in list order through the inherited
 * SetHealthDialogValues; an empty list changes nothing.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.site;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class HealthDialogSetView : BaseHealthDialogSetView
	{
		internal void Initialize(List<HealthDialogViewData> viewData)
		{
			for(int i = 0; i < viewData.Count; i++)
			{
				SetHealthDialogValues(viewData[i]);
			}
		}
	}
}

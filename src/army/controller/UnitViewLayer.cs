/*
 * Parents ready unit views under this layer's transform; views that fail Ready are ignored.
 */
using jalnemex.core.pools;
using jalnemex.strategy.buildings;
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.army.controller
{
    public class UnitViewLayer : View
    {
        public void AttachView(GameEntityView unit)
        {
            if (!unit.Ready()) return;

            unit.Root.AsTransform().parent = transform;
        }
    }
}

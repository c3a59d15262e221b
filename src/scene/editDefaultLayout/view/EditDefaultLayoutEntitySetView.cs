/*
 * Default-layout entity set view that adds nothing to HomeSiteEntitySetView.
 */
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.homesite;
using UnityEngine;

namespace jalnemex.strategy.scene.editDefaultLayout.view
{
    public class EditDefaultLayoutEntitySetView : HomeSiteEntitySetView
    {
    }
}

/*
 * Declares empty boost dialog mediator and view types that add nothing to their bases.
 */
using jalnemex.strategy.scene.site;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.homesite
{
    public class EntityBoostDialogSetMediator : Mediator
    {
    }

    public class EntityBoostDialogSetView : EntityDialogSetView
    {
    }
}

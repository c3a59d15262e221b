/*
 * Adds nothing to ArmyCampDialogSetView; every member is inherited.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.homesite
{
    public class SimpleResearchDialogSetView : ArmyCampDialogSetView
    {
    }
}

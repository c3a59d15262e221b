/*
 * An ArmyCampDialogSetView type used for the training center dialogs.
 */
namespace jalnemex.strategy.scene.homesite
{
    public class TrainingCenterDialogSetView : ArmyCampDialogSetView
    {
    }
}

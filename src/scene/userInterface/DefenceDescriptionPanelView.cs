/*
 * Adds nothing to BaseDescriptionPanelView; its own type lets the mediator inject it.
 */
namespace jalnemex.strategy.scene.userInterface
{
    public class DefenceDescriptionPanelView : BaseDescriptionPanelView
    {
    }
}

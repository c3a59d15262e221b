/*
 * Holds the current dialog text; the mediator reads it on register and on each update signal.
 */
namespace jalnemex.strategy.scene.userInterface
{
    public class CharacterDialogModel
    {
        public string Text;
    }
}

/*
 * Signal with no parameters that tells the character dialog to re-read its text from the model.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class CharacterDialogUpdateSignal : Signal
    {
    }
}

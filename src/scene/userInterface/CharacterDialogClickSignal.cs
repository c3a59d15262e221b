/*
 * Signal with no parameters, dispatched when the character dialog's background is clicked.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class CharacterDialogClickSignal : Signal
    {
    }
}

namespace jalnemex.finiteStateMachine.Extesions
{
    /// <summary>
    /// One transition of a machine, as listed by an IHaveTransitionDefinitions.
    /// </summary>
    public class TransitionDefinition
    {
    }
}

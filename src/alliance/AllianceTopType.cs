/*
 * Two scopes, Global and Local, for the alliance top list.
 */
namespace jalnemex.strategy.alliance
{
    public enum AllianceTopType
    {
        Global,
        Local
    }
}

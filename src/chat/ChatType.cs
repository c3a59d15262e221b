/*
 * Chat scope, where Local is 0 and Global is 1.
 */
namespace jalnemex.strategy.chat
{
    public enum ChatType {
        Local,
        Global,
    }
}

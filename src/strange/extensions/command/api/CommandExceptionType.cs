/*
 * Command error kinds: a null binding or a bad constructor.
 */
namespace strange.extensions.command.api
{
    public enum CommandExceptionType
    {
        NULL_BINDING,
        BAD_CONSTRUCTOR
    }
}

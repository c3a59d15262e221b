/*
 * Reflection errors: interface targets, non-public setters, and listeners lacking injection.
 */
namespace strange.extensions.reflector.api
{
    public enum ReflectionExceptionType
    {
        CANNOT_REFLECT_INTERFACE,
        CANNOT_INJECT_INTO_NONPUBLIC_SETTER,
        LISTENS_TO_MUST_HAVE_INJECTION
    }
}

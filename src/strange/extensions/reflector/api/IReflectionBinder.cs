/*
 * Looks up reflection details for a type, given as a Type or as a type argument.
 */
using System;

namespace strange.extensions.reflector.api
{
    public interface IReflectionBinder
    {
        IReflectedClass Get(Type type);
        IReflectedClass Get<T>();
    }
}

/*
 * Holds reflection details for a type: its constructor with parameter types and names,
 * post-constructor methods, setters, and a pre-generated flag.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace strange.extensions.reflector.api
{
    public interface IReflectedClass
    {
        ConstructorInfo Constructor { get; set; }
        Type[] ConstructorParameters { get; set; }
        /// <summary>
        /// Parameter names are typed as Object[], not string[], so callers cast each element.
        /// </summary>
        Object[] ConstructorParameterNames { get; set; }
        MethodInfo[] PostConstructors { get; set; }
        ReflectedAttribute[] Setters { get; set; }
        bool PreGenerated { get; set; }

        //Backward compatibility
        ConstructorInfo constructor { get; set; }
        Type[] constructorParameters { get; set; }
        MethodInfo[] postConstructors { get; set; }
        KeyValuePair<MethodInfo, Attribute>[] attrMethods { get; set; }
        bool preGenerated { get; set; }
        /// <summary>
        /// Returns a bool saying whether a setter exists for the given Type.
        /// </summary>
        bool hasSetterFor(Type type);
    }
}

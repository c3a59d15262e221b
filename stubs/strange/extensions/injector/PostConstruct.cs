// Stand-in for StrangeIoC's [PostConstruct] attribute: a method called once the [Inject] properties are filled.
// Global namespace, like [Inject].
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstruct : Attribute
{
}

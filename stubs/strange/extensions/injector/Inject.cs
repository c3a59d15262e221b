// Stand-in for StrangeIoC's [Inject] attribute: marks a property to fill from the binder, by type or by type and
// name. It sits in the global namespace, as the game's files use it without any using line.
using System;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute
{
	public Inject()
	{
	}

	public Inject(object name)
	{
		this.name = name;
	}

	public object name { get; set; }
}

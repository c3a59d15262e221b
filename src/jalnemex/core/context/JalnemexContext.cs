using System.Collections.Generic;

namespace jalnemex.core.context
{
	/// <summary>
	/// The models of one side of the game (the player's or the enemy's), bound by type and an
	/// optional key. Start and Destroy hand the context to every bound object that wants to know
	/// its lifetime.
	/// </summary>
	public class JalnemexContext
	{
		private readonly Dictionary<BindingKey, object> bindings = new Dictionary<BindingKey, object>();

		public void Bind<T>(T value, object key = null)
		{
			bindings[new BindingKey { Type = typeof(T), Key = key }] = value;
			var contextAware = value as IContextAware;
			if (contextAware != null)
			{
				contextAware.SetApplicationContext(this);
			}
		}

		public T Get<T>(object key = null)
		{
			object value;
			bindings.TryGetValue(new BindingKey { Type = typeof(T), Key = key }, out value);
			return (T)value;
		}

		public void Start()
		{
			foreach (var value in new List<object>(bindings.Values))
			{
				var lifetimeAware = value as IContextLifetimeAware;
				if (lifetimeAware != null)
				{
					lifetimeAware.OnContextStart(this);
				}
			}
		}

		public void Destroy()
		{
			foreach (var value in new List<object>(bindings.Values))
			{
				var lifetimeAware = value as IContextLifetimeAware;
				if (lifetimeAware != null)
				{
					lifetimeAware.OnContextDestroy(this);
				}
			}
		}
	}
}

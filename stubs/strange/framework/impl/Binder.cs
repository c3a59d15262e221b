// Stand-in for StrangeIoC's Binder: keeps one binding per key; binding a key again returns its existing binding.
using System.Collections.Generic;
using System.Linq;
using strange.framework.api;

namespace strange.framework.impl
{
	public class Binder : IBinder
	{
		/// <summary>
		/// Bindings are kept by key alone, so a binding's name plays no part in lookup or
		/// replacement here; StrangeIoC's Binder keys its bindings by both key and name.
		/// </summary>
		protected readonly Dictionary<object, IBinding> bindings = new Dictionary<object, IBinding>();

		public IBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public virtual IBinding Bind(object key)
		{
			IBinding binding;
			if (!bindings.TryGetValue(key, out binding))
			{
				binding = GetRawBinding(key);
				bindings[key] = binding;
				OnBindingAdded(binding);
			}
			return binding;
		}

		public IBinding GetBinding<T>()
		{
			return GetBinding(typeof(T));
		}

		public virtual IBinding GetBinding(object key)
		{
			IBinding binding;
			bindings.TryGetValue(key, out binding);
			return binding;
		}

		public void Unbind<T>()
		{
			Unbind(typeof(T));
		}

		public virtual void Unbind(object key)
		{
			IBinding binding;
			if (key != null && bindings.TryGetValue(key, out binding))
			{
				bindings.Remove(key);
				OnBindingRemoved(binding);
			}
		}

		public void Unbind(IBinding binding)
		{
			IBinding current;
			if (binding != null && bindings.TryGetValue(binding.key, out current) && current == binding)
			{
				bindings.Remove(binding.key);
				OnBindingRemoved(binding);
			}
		}

		public virtual void OnRemove()
		{
			foreach (var binding in bindings.Values.ToList())
			{
				Unbind(binding);
			}
		}

		protected virtual IBinding GetRawBinding(object key)
		{
			return new Binding(key);
		}

		protected virtual void OnBindingAdded(IBinding binding)
		{
		}

		protected virtual void OnBindingRemoved(IBinding binding)
		{
		}
	}
}

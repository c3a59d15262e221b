// Stand-in for StrangeIoC's SignalCommandBinder: commands bound to a signal type. Binding one makes the signal
// an injectable singleton of the context (unless already bound, maybe across contexts) and listens to that
// instance; the values it dispatches are injected into the command's unnamed [Inject] properties of the
// signal's type parameters, in order.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using strange.framework.api;

namespace strange.extensions.command.impl
{
	public class SignalCommandBinder : CommandBinder
	{
		public override IBinding Bind(object key)
		{
			return base.Bind(ToSignal(key, true));
		}

		public override IBinding GetBinding(object key)
		{
			var signal = ToSignal(key, false);
			return signal == null ? null : base.GetBinding(signal);
		}

		public override void Unbind(object key)
		{
			var signal = ToSignal(key, false);
			if (signal != null)
			{
				base.Unbind(signal);
			}
		}

		protected override void OnBindingAdded(IBinding binding)
		{
			var signal = binding.key as IBaseSignal;
			if (signal != null)
			{
				signal.AddListener(OnSignal);
			}
		}

		protected override void OnBindingRemoved(IBinding binding)
		{
			var signal = binding.key as IBaseSignal;
			if (signal != null)
			{
				signal.RemoveListener(OnSignal);
			}
		}

		protected override IDictionary<Type, object> GetInjectedValues(ICommandBinding binding, object data)
		{
			var signal = binding.key as IBaseSignal;
			if (signal == null)
			{
				return null;
			}
			var types = signal.GetTypes();
			var args = data as object[];
			var values = new Dictionary<Type, object>();
			for (int i = 0; i < types.Count; i++)
			{
				if (values.ContainsKey(types[i]))
				{
					throw new SignalException(signal.GetType() + " dispatches two values of type " + types[i] + " to a command; they can't be told apart",
						SignalExceptionType.COMMAND_VALUE_CONFLICT);
				}
				values[types[i]] = args != null && i < args.Length ? args[i] : null;
			}
			return values;
		}

		private object ToSignal(object key, bool bindIfMissing)
		{
			var type = key as Type;
			if (type == null || !typeof(IBaseSignal).IsAssignableFrom(type))
			{
				return key;
			}
			if (injectionBinder.GetBinding(type) == null)
			{
				if (!bindIfMissing)
				{
					return null;
				}
				injectionBinder.Bind(type).ToSingleton();
			}
			return injectionBinder.GetInstance(type);
		}

		private void OnSignal(IBaseSignal signal, object[] args)
		{
			ReactTo(signal, args);
		}
	}
}

// Stand-in for StrangeIoC's BaseSignal: dispatches to the typed listeners of the derived signal first, then to
// the untyped listeners (the command binders). Dispatch(object[]) reaches both.
using System;
using System.Collections.Generic;
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl
{
	public class BaseSignal : IBaseSignal
	{
		private Action<IBaseSignal, object[]> baseListener;
		private Action<IBaseSignal, object[]> onceBaseListener;

		public void Dispatch(object[] args)
		{
			// The typed listeners run from here as well, whereas StrangeIoC's
			// BaseSignal.Dispatch(object[]) calls only the untyped ones.
			DispatchToListeners(args);
			if (baseListener != null)
			{
				baseListener(this, args);
			}
			var once = onceBaseListener;
			onceBaseListener = null;
			if (once != null)
			{
				once(this, args);
			}
		}

		public virtual List<Type> GetTypes()
		{
			return new List<Type>();
		}

		public void AddListener(Action<IBaseSignal, object[]> callback)
		{
			baseListener = AddUnique(baseListener, callback);
		}

		public void AddOnce(Action<IBaseSignal, object[]> callback)
		{
			onceBaseListener = AddUnique(onceBaseListener, callback);
		}

		public void RemoveListener(Action<IBaseSignal, object[]> callback)
		{
			baseListener -= callback;
			onceBaseListener -= callback;
		}

		public virtual void RemoveAllListeners()
		{
			baseListener = null;
			onceBaseListener = null;
		}

		protected virtual void DispatchToListeners(object[] args)
		{
		}

		protected static T AddUnique<T>(T listeners, T callback) where T : Delegate
		{
			if (listeners != null && Array.IndexOf(listeners.GetInvocationList(), callback) >= 0)
			{
				return listeners;
			}
			return (T)Delegate.Combine(listeners, callback);
		}

		protected static T Arg<T>(object[] args, int index)
		{
			return args != null && index < args.Length && args[index] != null ? (T)args[index] : default(T);
		}
	}
}

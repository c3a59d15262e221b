// Stand-in for StrangeIoC's Signal, Signal<T>, ... Signal<T, U, V, W>: typed listeners (kept once each),
// one-shot listeners, and Dispatch with typed values.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{

	public class Signal : BaseSignal, ISignal
	{
		private Action listener;
		private Action onceListener;

		public void AddListener(Action callback)
		{
			listener = AddUnique(listener, callback);
		}

		public void AddOnce(Action callback)
		{
			onceListener = AddUnique(onceListener, callback);
		}

		public void RemoveListener(Action callback)
		{
			listener -= callback;
			onceListener -= callback;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			listener = null;
			onceListener = null;
		}

		public void Dispatch()
		{
			Dispatch((object[])null);
		}

		public override List<Type> GetTypes()
		{
			return new List<Type>();
		}

		protected override void DispatchToListeners(object[] args)
		{
			if (listener != null)
			{
				listener();
			}
			// Every Signal here takes the one-shot listeners and clears them before any of them
			// runs, so a callback added during the call waits for the next dispatch; StrangeIoC's
			// Signal runs them first and resets them afterwards, which drops such a callback.
			var once = onceListener;
			onceListener = null;
			if (once != null)
			{
				once();
			}
		}
	}

	public class Signal<T> : BaseSignal, ISignal
	{
		private Action<T> listener;
		private Action<T> onceListener;

		public void AddListener(Action<T> callback)
		{
			listener = AddUnique(listener, callback);
		}

		public void AddOnce(Action<T> callback)
		{
			onceListener = AddUnique(onceListener, callback);
		}

		public void RemoveListener(Action<T> callback)
		{
			listener -= callback;
			onceListener -= callback;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			listener = null;
			onceListener = null;
		}

		public void Dispatch(T t)
		{
			Dispatch(new object[] { t });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T) };
		}

		protected override void DispatchToListeners(object[] args)
		{
			if (listener != null)
			{
				listener(Arg<T>(args, 0));
			}
			var once = onceListener;
			onceListener = null;
			if (once != null)
			{
				once(Arg<T>(args, 0));
			}
		}
	}

	public class Signal<T, U> : BaseSignal, ISignal
	{
		private Action<T, U> listener;
		private Action<T, U> onceListener;

		public void AddListener(Action<T, U> callback)
		{
			listener = AddUnique(listener, callback);
		}

		public void AddOnce(Action<T, U> callback)
		{
			onceListener = AddUnique(onceListener, callback);
		}

		public void RemoveListener(Action<T, U> callback)
		{
			listener -= callback;
			onceListener -= callback;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			listener = null;
			onceListener = null;
		}

		public void Dispatch(T t, U u)
		{
			Dispatch(new object[] { t, u });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U) };
		}

		protected override void DispatchToListeners(object[] args)
		{
			if (listener != null)
			{
				listener(Arg<T>(args, 0), Arg<U>(args, 1));
			}
			var once = onceListener;
			onceListener = null;
			if (once != null)
			{
				once(Arg<T>(args, 0), Arg<U>(args, 1));
			}
		}
	}

	public class Signal<T, U, V> : BaseSignal, ISignal
	{
		private Action<T, U, V> listener;
		private Action<T, U, V> onceListener;

		public void AddListener(Action<T, U, V> callback)
		{
			listener = AddUnique(listener, callback);
		}

		public void AddOnce(Action<T, U, V> callback)
		{
			onceListener = AddUnique(onceListener, callback);
		}

		public void RemoveListener(Action<T, U, V> callback)
		{
			listener -= callback;
			onceListener -= callback;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			listener = null;
			onceListener = null;
		}

		public void Dispatch(T t, U u, V v)
		{
			Dispatch(new object[] { t, u, v });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U), typeof(V) };
		}

		protected override void DispatchToListeners(object[] args)
		{
			if (listener != null)
			{
				listener(Arg<T>(args, 0), Arg<U>(args, 1), Arg<V>(args, 2));
			}
			var once = onceListener;
			onceListener = null;
			if (once != null)
			{
				once(Arg<T>(args, 0), Arg<U>(args, 1), Arg<V>(args, 2));
			}
		}
	}

	public class Signal<T, U, V, W> : BaseSignal, ISignal
	{
		private Action<T, U, V, W> listener;
		private Action<T, U, V, W> onceListener;

		public void AddListener(Action<T, U, V, W> callback)
		{
			listener = AddUnique(listener, callback);
		}

		public void AddOnce(Action<T, U, V, W> callback)
		{
			onceListener = AddUnique(onceListener, callback);
		}

		public void RemoveListener(Action<T, U, V, W> callback)
		{
			listener -= callback;
			onceListener -= callback;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			listener = null;
			onceListener = null;
		}

		public void Dispatch(T t, U u, V v, W w)
		{
			Dispatch(new object[] { t, u, v, w });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U), typeof(V), typeof(W) };
		}

		protected override void DispatchToListeners(object[] args)
		{
			if (listener != null)
			{
				listener(Arg<T>(args, 0), Arg<U>(args, 1), Arg<V>(args, 2), Arg<W>(args, 3));
			}
			var once = onceListener;
			onceListener = null;
			if (once != null)
			{
				once(Arg<T>(args, 0), Arg<U>(args, 1), Arg<V>(args, 2), Arg<W>(args, 3));
			}
		}
	}
}

// Stand-in for StrangeIoC's Pool and Pool<T>: hands out a returned instance if there is one, else a new one
// (from the instance provider, or the type's constructor); returned IPoolables are restored.
using System;
using System.Collections.Generic;
using strange.extensions.pool.api;
using strange.framework.api;

namespace strange.extensions.pool.impl
{
	public class Pool : IPool
	{
		private readonly List<object> free = new List<object>();
		private readonly HashSet<object> instances = new HashSet<object>();

		public Pool()
		{
		}

		public Pool(Type poolType)
		{
			this.poolType = poolType;
		}

		public Type poolType { get; set; }

		public IInstanceProvider instanceProvider { get; set; }

		public int available
		{
			get { return free.Count; }
		}

		public int instanceCount
		{
			get { return instances.Count; }
		}

		public object value
		{
			get { return free.ToArray(); }
		}

		public object GetInstance()
		{
			if (free.Count > 0)
			{
				var instance = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
				return instance;
			}
			// With no instance provider, this stub builds a new instance through the type's
			// parameterless constructor; StrangeIoC's Pool throws a PoolException of type
			// NO_INSTANCE_PROVIDER instead.
			var created = instanceProvider != null ? instanceProvider.GetInstance(poolType) : Activator.CreateInstance(poolType);
			instances.Add(created);
			return created;
		}

		public void ReturnInstance(object value)
		{
			if (value == null || free.Contains(value))
			{
				return;
			}
			var poolable = value as IPoolable;
			if (poolable != null)
			{
				poolable.Restore();
			}
			instances.Add(value);
			free.Add(value);
		}

		public void Clean()
		{
			free.Clear();
			instances.Clear();
		}

		public IManagedList Add(object value)
		{
			ReturnInstance(value);
			return this;
		}

		public IManagedList Remove(object value)
		{
			free.Remove(value);
			instances.Remove(value);
			return this;
		}

		public bool Contains(object value)
		{
			return instances.Contains(value);
		}
	}

	public class Pool<T> : Pool, IPool<T>
	{
		public Pool() : base(typeof(T))
		{
		}

		public new T GetInstance()
		{
			return (T)base.GetInstance();
		}
	}
}

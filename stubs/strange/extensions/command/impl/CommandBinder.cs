// Stand-in for StrangeIoC's CommandBinder: when a bound trigger fires, each bound command is made (or taken
// from its pool), injected and executed. Unretained commands are released at once; a sequence moves to its next
// command when the current one is released and stops when it fails. Once() unbinds after the first run.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.api;
using strange.extensions.dispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.pool.api;
using strange.extensions.pool.impl;
using strange.framework.api;
using strange.framework.impl;

namespace strange.extensions.command.impl
{
	public class CommandBinder : Binder, ICommandBinder, IPooledCommandBinder, ITriggerable
	{
		private readonly Dictionary<Type, IPool> pools = new Dictionary<Type, IPool>();
		private readonly HashSet<ICommand> activeCommands = new HashSet<ICommand>();
		private readonly Dictionary<ICommand, ICommandBinding> activeSequences = new Dictionary<ICommand, ICommandBinding>();

		public CommandBinder()
		{
			usePooling = true;
		}

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public bool usePooling { get; set; }

		public new ICommandBinding Bind<T>()
		{
			return (ICommandBinding)Bind(typeof(T));
		}

		public new ICommandBinding GetBinding<T>()
		{
			return GetBinding(typeof(T)) as ICommandBinding;
		}

		public void ReactTo(object trigger)
		{
			ReactTo(trigger, null);
		}

		/// <summary>
		/// StrangeIoC retains data that is IPoolable before it runs the commands and releases it
		/// once the binding's last command is done; this stub leaves such data alone.
		/// </summary>
		public virtual void ReactTo(object trigger, object data)
		{
			var binding = GetBinding(trigger) as ICommandBinding;
			if (binding == null)
			{
				return;
			}
			if (binding.isSequence)
			{
				Next(binding, data, 0);
				return;
			}
			int count = ((object[])binding.value).Length;
			for (int i = 0; i <= count; i++)
			{
				Next(binding, data, i);
			}
		}

		public virtual void ReleaseCommand(ICommand command)
		{
			if (command.retain)
			{
				return;
			}
			ICommandBinding binding;
			if (activeCommands.Remove(command))
			{
				ReturnToPool(command);
			}
			else if (activeSequences.TryGetValue(command, out binding))
			{
				activeSequences.Remove(command);
				var data = command.data;
				int next = command.sequenceId + 1;
				ReturnToPool(command);
				Next(binding, data, next);
			}
		}

		/// <summary>
		/// This stub only drops a stopped sequence's command from the active sequences, where
		/// StrangeIoC also calls Cancel on it, so here its cancelled flag stays false.
		/// </summary>
		public virtual void Stop(object key)
		{
			var command = key as ICommand;
			if (command != null && activeSequences.Remove(command))
			{
				return;
			}
			var binding = GetBinding(key);
			if (binding != null)
			{
				foreach (var pair in activeSequences.Where(p => p.Value == binding).ToList())
				{
					activeSequences.Remove(pair.Key);
				}
			}
		}

		/// <summary>
		/// For a type with no pool yet, this stub makes an empty one, where StrangeIoC gives null.
		/// </summary>
		public Pool<T> GetPool<T>()
		{
			return (Pool<T>)GetPool(typeof(T));
		}

		public bool Trigger<T>(object data)
		{
			return Trigger(typeof(T), data);
		}

		public bool Trigger(object key, object data)
		{
			ReactTo(key, data);
			return true;
		}

		protected override IBinding GetRawBinding(object key)
		{
			return new CommandBinding(key);
		}

		protected virtual IDictionary<Type, object> GetInjectedValues(ICommandBinding binding, object data)
		{
			return null;
		}

		private IPool GetPool(Type type)
		{
			IPool pool;
			if (!pools.TryGetValue(type, out pool))
			{
				pool = (IPool)Activator.CreateInstance(typeof(Pool<>).MakeGenericType(type));
				pools[type] = pool;
			}
			return pool;
		}

		private void Next(ICommandBinding binding, object data, int depth)
		{
			var commands = (object[])binding.value;
			if (depth < commands.Length)
			{
				var command = InvokeCommand((Type)commands[depth], binding, data, depth);
				ReleaseCommand(command);
			}
			else if (binding.isOneOff)
			{
				Unbind(binding);
			}
		}

		private ICommand InvokeCommand(Type type, ICommandBinding binding, object data, int depth)
		{
			var command = CreateCommand(type, binding, data);
			command.sequenceId = depth;
			if (binding.isSequence)
			{
				activeSequences[command] = binding;
			}
			else
			{
				activeCommands.Add(command);
			}
			command.Execute();
			return command;
		}

		private ICommand CreateCommand(Type type, ICommandBinding binding, object data)
		{
			object instance = null;
			if (binding.isPooled && usePooling)
			{
				var pool = GetPool(type);
				if (pool.available > 0)
				{
					instance = pool.GetInstance();
				}
			}
			if (instance == null)
			{
				instance = injectionBinder.injector.Instantiate(type);
			}
			var command = instance as ICommand;
			if (command == null)
			{
				throw new CommandException(type + " is bound as a command but is not an ICommand", CommandExceptionType.BAD_CONSTRUCTOR);
			}
			command.IsClean = false;
			command.data = data;
			injectionBinder.injector.Inject(command, GetInjectedValues(binding, data));
			return command;
		}

		private void ReturnToPool(ICommand command)
		{
			IPool pool;
			if (usePooling && pools.TryGetValue(command.GetType(), out pool))
			{
				pool.ReturnInstance(command);
			}
		}
	}
}

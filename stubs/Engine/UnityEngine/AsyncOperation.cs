// Stand-in for UnityEngine.AsyncOperation: an operation that runs on the next frame (EngineLoop runs it);
// a coroutine can yield it.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private readonly Action work;
		private bool done;

		internal AsyncOperation()
		{
		}

		internal AsyncOperation(Action work)
		{
			this.work = work;
			EngineLoop.AddOperation(this);
		}

		public virtual bool isDone
		{
			get { return done; }
		}

		internal void Run()
		{
			work?.Invoke();
			done = true;
		}

		internal void Complete()
		{
			done = true;
		}
	}
}

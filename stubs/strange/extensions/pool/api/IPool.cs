// Stand-in for StrangeIoC's untyped IPool: instances handed out and taken back for reuse.
using System;
using strange.framework.api;

namespace strange.extensions.pool.api
{
	public interface IPool : IManagedList
	{
		Type poolType { get; set; }
		IInstanceProvider instanceProvider { get; set; }
		object GetInstance();
		void ReturnInstance(object value);
		void Clean();
		int available { get; }
		int instanceCount { get; }
	}
}

// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation: done when the HTTP call has finished
// (the result is taken in on the thread that asks, normally the frame loop's).
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		private readonly UnityWebRequest request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			this.request = request;
		}

		public UnityWebRequest webRequest
		{
			get { return request; }
		}

		public override bool isDone
		{
			get
			{
				if (!base.isDone && request.TryFinish())
				{
					Complete();
				}
				return base.isDone;
			}
		}
	}
}

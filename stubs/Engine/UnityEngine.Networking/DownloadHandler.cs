// Stand-in for UnityEngine.Networking.DownloadHandler: holds the body of a response.
using System.Text;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal byte[] received;

		public byte[] data
		{
			get { return received; }
		}

		public string text
		{
			get { return received == null ? null : Encoding.UTF8.GetString(received); }
		}
	}
}

// Stand-in for the game's server: one TCP port on 127.0.0.1 that speaks plain HTTP (the Global address
// the game logs in at) and HTTPS with a self-signed certificate made at start (the addresses that the
// login answer names, to which the game puts "https://" in front). Each request is a form POST whose
// "Method" field ServerState answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServerStandIn
{
	public class GameServer
	{
		private const byte TlsHandshake = 0x16;

		private TcpListener listener;
		private CancellationTokenSource stopping;
		private Task acceptLoop;
		private ServerState state;

		/// <summary>The file where the server keeps its players, devices, accounts, alliances and battles between runs, as the
		/// game's server keeps them: read at Start, written at Stop; none when null.</summary>
		public string StateFile { get; set; }

		/// <summary>The API version the server speaks; the game's ConfigGeneral.ApiVersion must equal it.</summary>
		public int ApiVersion { get; set; } = 1;

		/// <summary>Plain address, "http://127.0.0.1:port/" (the Global server).</summary>
		public string Address { get; private set; }

		/// <summary>"https://127.0.0.1:port/": the Profile, Matchmaking and Social servers.</summary>
		public string SecureAddress { get; private set; }

		/// <summary>"127.0.0.1:port/": what the login answer names as Server1..3.</summary>
		public string ServerName { get; private set; }

		private static readonly Lazy<X509Certificate2> certificate = new Lazy<X509Certificate2>(MakeCertificate);

		/// <summary>The self-signed certificate the HTTPS side presents: one for every server of this process.</summary>
		public static X509Certificate2 Certificate
		{
			get { return certificate.Value; }
		}

		/// <summary>The player's server data (ResourceType.PlayerServerData) pointing the game at this server.</summary>
		public string PlayerServerData
		{
			get
			{
				return "{\"Global\":\"" + Address + "\",\"Profile\":\"" + SecureAddress + "\",\"Matchmaking\":\""
					+ SecureAddress + "\",\"Social\":\"" + SecureAddress + "\"}";
			}
		}

		/// <summary>Listens on 127.0.0.1 (port 0: a free port) and returns the plain address.</summary>
		public string Start(int port = 0)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			ServerName = "127.0.0.1:" + port + "/";
			Address = "http://" + ServerName;
			SecureAddress = "https://" + ServerName;
			state = new ServerState(ServerName, ApiVersion);
			if (StateFile != null && File.Exists(StateFile))
			{
				state.Load(File.ReadAllText(StateFile));
			}
			stopping = new CancellationTokenSource();
			acceptLoop = AcceptLoop(stopping.Token);
			return Address;
		}

		public void Stop()
		{
			if (listener == null)
			{
				return;
			}
			stopping.Cancel();
			listener.Stop();
			try
			{
				acceptLoop.Wait(TimeSpan.FromSeconds(5));
			}
			catch (AggregateException)
			{
			}
			listener = null;
			if (StateFile != null)
			{
				File.WriteAllText(StateFile, state.Save());
			}
		}

		/// <summary>Adds a special offer (a JSON object with ID, Offers{...}, Title…) that special_offers hands out.</summary>
		public void AddSpecialOffer(string offerJson)
		{
			state.AddSpecialOffer(offerJson);
		}

		/// <summary>
		/// Takes the default layout as update_default_layout carries it (Layout: a JSON array of {id, type, x, y,
		/// level}; Gold, Water, Ruby), which every player created from then on starts with.
		/// </summary>
		public void UpdateDefaultLayout(IDictionary<string, string> fields)
		{
			state.UpdateDefaultLayout(new Dictionary<string, string>(fields));
		}

		/// <summary>The telemetry requests that the player has sent, each as the JSON record kept of it (params, Version, SysInfo_…).</summary>
		public List<string> TelemetryOf(string playerId)
		{
			return state.TelemetryOf(playerId);
		}

		/// <summary>Adds an alliance with no members yet, as other players made it (a JSON object with Name, Location, ClanType, MinimumTrophies…); returns its Id.</summary>
		public string AddAlliance(string infoJson)
		{
			return state.AddAlliance(infoJson);
		}

		/// <summary>The mail sent to the alliance, each as the JSON record kept of it.</summary>
		public List<string> MailOf(string allianceId)
		{
			return state.MailOf(allianceId);
		}

		private static X509Certificate2 MakeCertificate()
		{
			using (RSA key = RSA.Create(2048))
			{
				var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				var names = new SubjectAlternativeNameBuilder();
				names.AddIpAddress(IPAddress.Loopback);
				request.CertificateExtensions.Add(names.Build());
				using (X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
				{
					// Reloaded from PKCS#12 so that SslStream can use the private key on every platform.
					return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
				}
			}
		}

		private async Task AcceptLoop(CancellationToken token)
		{
			while (!token.IsCancellationRequested)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync(token);
				}
				catch (Exception e) when (e is OperationCanceledException || e is ObjectDisposedException || e is SocketException)
				{
					return;
				}
				_ = Serve(client);
			}
		}

		private async Task Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					var first = new byte[1];
					if (await client.Client.ReceiveAsync(first, SocketFlags.Peek) == 0)
					{
						return;
					}
					Stream stream = client.GetStream();
					if (first[0] == TlsHandshake)
					{
						var secure = new SslStream(stream, false);
						await secure.AuthenticateAsServerAsync(Certificate);
						stream = secure;
					}
					using (stream)
					{
						Dictionary<string, string> form = await ReadForm(stream);
						if (form == null)
						{
							return;
						}
						ServerState.Reply reply = state.Answer(form);
						await Write(stream, reply);
					}
				}
				catch (Exception e) when (e is IOException || e is SocketException || e is System.Security.Authentication.AuthenticationException || e is ObjectDisposedException)
				{
				}
			}
		}

		/// <summary>Reads one request and returns its form fields (body and query string); null when the peer closed.</summary>
		private static async Task<Dictionary<string, string>> ReadForm(Stream stream)
		{
			var received = new MemoryStream();
			var chunk = new byte[8192];
			int headEnd;
			while ((headEnd = IndexOfHeadEnd(received)) < 0)
			{
				int count = await stream.ReadAsync(chunk, 0, chunk.Length);
				if (count == 0)
				{
					return null;
				}
				received.Write(chunk, 0, count);
			}
			string head = Encoding.ASCII.GetString(received.GetBuffer(), 0, headEnd);
			string[] lines = head.Split("\r\n");
			int length = 0;
			foreach (string line in lines)
			{
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
				{
					length = int.Parse(line.Substring("Content-Length:".Length).Trim());
				}
			}
			int bodyStart = headEnd + 4;
			while (received.Length - bodyStart < length)
			{
				int count = await stream.ReadAsync(chunk, 0, chunk.Length);
				if (count == 0)
				{
					return null;
				}
				received.Write(chunk, 0, count);
			}
			var form = new Dictionary<string, string>();
			string[] requestLine = lines[0].Split(' ');
			int query = requestLine.Length > 1 ? requestLine[1].IndexOf('?') : -1;
			if (query >= 0)
			{
				AddFields(form, requestLine[1].Substring(query + 1));
			}
			AddFields(form, Encoding.UTF8.GetString(received.GetBuffer(), bodyStart, length));
			return form;
		}

		private static int IndexOfHeadEnd(MemoryStream received)
		{
			byte[] data = received.GetBuffer();
			for (int i = 0; i + 3 < received.Length; i++)
			{
				if (data[i] == '\r' && data[i + 1] == '\n' && data[i + 2] == '\r' && data[i + 3] == '\n')
				{
					return i;
				}
			}
			return -1;
		}

		private static void AddFields(Dictionary<string, string> form, string encoded)
		{
			foreach (string pair in encoded.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int equals = pair.IndexOf('=');
				string name = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
				form[name] = equals < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(equals + 1));
			}
		}

		private static async Task Write(Stream stream, ServerState.Reply reply)
		{
			byte[] body = Encoding.UTF8.GetBytes(reply.Body);
			string reason = reply.Status == 200 ? "OK" : reply.Status == 400 ? "Bad Request" : reply.Status == 403 ? "Forbidden" : "Not Found";
			string head = "HTTP/1.1 " + reply.Status + " " + reason + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
				+ body.Length + "\r\nConnection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			await stream.WriteAsync(headBytes, 0, headBytes.Length);
			await stream.WriteAsync(body, 0, body.Length);
			await stream.FlushAsync();
		}
	}
}

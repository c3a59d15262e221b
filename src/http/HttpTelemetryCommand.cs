/*
 * Uploads buffered telemetry to Config.Network.TelemetryServer rather than the default endpoint.
 * Each request carries the game version and a params field holding a JSON array built from
 * Telemetry.Records. The first request in the process also adds device, graphics, memory, language
 * and time-zone details. Records are cleared as soon as they are serialized. Replies and errors
 * are only logged.
 */
using System.Text;
using jalnemex.strategy.config;
using jalnemex.strategy.telemetry;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	/// <summary> Telemetry records, currently implemented to submit periodically
	/// based on telemetry data collection timeout </summary>
	public class HttpTelemetryCommand : HttpBaseRequestCommand
	{
		[Inject] public Config Config { get; set; }
		[Inject] public Telemetry Telemetry { get; set; }

		/// <summary>
		/// Static, so it is shared by every instance of this command and stays set once the first
		/// request has added the system details; it is set before those fields are added.
		/// </summary>
		private static bool sysInfoSent = false;

		public override void Execute()
		{
			method = "telemetry";

			AddField("Version",	GameVersionManager.V);

			if (!sysInfoSent)
			{
				sysInfoSent = true;
				
				AddField("SysInfo_deviceModel",			SystemInfo.deviceModel.ToString());
				AddField("SysInfo_graphicsDeviceName",	SystemInfo.graphicsDeviceName.ToString());
				AddField("SysInfo_graphicsDeviceVendor",SystemInfo.graphicsDeviceVendor.ToString());
				AddField("SysInfo_graphicsMemorySize",	SystemInfo.graphicsMemorySize.ToString());
				AddField("SysInfo_operatingSystem",		SystemInfo.operatingSystem.ToString());
				AddField("SysInfo_processorCount",		SystemInfo.processorCount.ToString());
				AddField("SysInfo_processorType",		SystemInfo.processorType.ToString());
				AddField("SysInfo_systemMemorySize",	SystemInfo.systemMemorySize.ToString());
				AddField("SysInfo_systemLanguage", Application.systemLanguage.ToString());

				var localTimeZone = System.TimeZone.CurrentTimeZone;
				var currentDate = System.DateTime.Now;
				var utcOffset = localTimeZone.GetUtcOffset(currentDate);
				// Hours and Minutes carry the same sign, so UTC-03:30 gives -3*60 + -30 = -210 and
				// UTC+05:45 gives 345.
				var localOffset = utcOffset.Hours * 60 + utcOffset.Minutes;
				AddField("SysInfo_tzOffsetMinutes",localOffset.ToString());
			}

			WriteRecords();

			MakeRequest(Config.Network.TelemetryServer);
		}
 
		/// <summary>
		/// Each record becomes one JSON object with the fixed keys type, date, gold, water, ruby,
		/// xp, trophies, hqLevel, lifetime and free_builders. The numbers and strings arrays are
		/// added only when they are non-null. An empty Records list yields [].
		/// </summary>
		private void WriteRecords()
		{
			// Write Records
			var sb = new StringBuilder();
			var w = new JsonWriter(sb);
			
			w.WriteArrayStart();
			
			var records = Telemetry.Records;
			for (var i = 0; i < records.Count; i++)
			{
				var telemetryRecord = records[i];
				var numbers = telemetryRecord.Numbers;
				var strings = telemetryRecord.Strings;
				
				w.WriteObjectStart();

				w.WritePropertyName("type");
				// The type goes out as its integer value, not its name.
				w.Write((int)telemetryRecord.Type);

				w.WritePropertyName("date");
				w.Write(telemetryRecord.Date);

				w.WritePropertyName("gold");
				w.Write(telemetryRecord.Gold);

				w.WritePropertyName("water");
				w.Write(telemetryRecord.Water);

				w.WritePropertyName("ruby");
				w.Write(telemetryRecord.Ruby);

				w.WritePropertyName("xp");
				w.Write(telemetryRecord.Xp);

				w.WritePropertyName("trophies");
				w.Write(telemetryRecord.Trophies);

				w.WritePropertyName("hqLevel");
				w.Write(telemetryRecord.HqLevel);

				w.WritePropertyName("lifetime");
				w.Write(telemetryRecord.Lifetime);

				w.WritePropertyName("free_builders");
				w.Write(telemetryRecord.FreeBuilders);
				
				if (numbers != null)
				{
					w.WritePropertyName("numbers");
					w.WriteArrayStart();
					for (int j = 0; j < numbers.Length; j++)
					{
						w.Write(numbers[j]);
					}
					w.WriteArrayEnd();
				}

				if (strings != null)
				{
					w.WritePropertyName("strings");
					w.WriteArrayStart();
					for (int j = 0; j < strings.Length; j++)
					{
						w.Write(strings[j]);
					}
					w.WriteArrayEnd();
				}
				
				w.WriteObjectEnd();
			}
			
			// Cleared once serialized, so the next telemetry request starts from records gathered
			// after this point.
			Telemetry.Records.Clear();

			w.WriteArrayEnd();

			AddField("params", sb.ToString());
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpTelemetryCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpTelemetryCommand: " + www.downloadHandler.text);
		}
	}
}

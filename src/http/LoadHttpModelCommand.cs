/*
 * Loads the server list from the PlayerServerData resource into HttpModel.Servers and marks the
 * model Loaded. A missing or empty file returns early and leaves both unchanged.
 */
using UnityEngine;

using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using UnityEngine.Networking;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using strange.extensions.context.api;
using LitJson;

namespace jalnemex.strategy.http
{
	public class LoadHttpModelCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public HttpModel HttpModel { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

		public override void Execute()
		{
			string text = ResourceLoaderService.LoadFile(ResourceType.PlayerServerData);

			if (text == null || text.Length == 0)
				return;
			HttpModel.Servers = JsonMapper.ToObject<HttpServers>(text);
			HttpModel.State = HttpState.Loaded;
		}
	}
}

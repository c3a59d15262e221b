/*
 * Bundles an alliance id with a callback that takes an AllianceModel; a default instance leaves
 * both null.
 */
using jalnemex.strategy.alliance;
using System;
namespace jalnemex.strategy.http
{
	public struct MessageGetAlliance
	{
		public string AllianceId;
		public Action<AllianceModel> Callback;
	}
}

/*
 * Says whether a clan accepts anyone or only invited players.
 */
namespace jalnemex.strategy.alliance
{
public enum ClanType
	{
		AnyoneCanJoin,
		InviteOnly
	}
}

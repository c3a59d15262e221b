// Stand-in for the game's server: an email account (credentials and the player they log into).
namespace GameServerStandIn
{
	internal class AccountRecord
	{
		public string Email;
		public string Password;
		public string PlayerId;
	}
}

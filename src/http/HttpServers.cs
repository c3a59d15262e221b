/*
 * Server base addresses; Global has a preset value, the others start null.
 */
namespace jalnemex.strategy.http
{
    public class HttpServers
    {
        public string Global = "http://global.gameserver.example/proc/";
        public string Profile;
        public string Matchmaking;
        public string Social;
    }
}

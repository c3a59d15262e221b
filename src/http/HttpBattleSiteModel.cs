/*
 * Holds a public list of battle-base get commands, initially empty.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.http
{
    public class HttpBattleSiteModel
    {
        public List<HttpGetBattlebaseCommand> RequestCommands = new List<HttpGetBattlebaseCommand>();
    }
}

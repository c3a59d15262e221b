/*
 * Announces a unit count change locally through UnitCountUpdatedSignal, then sends an
 * "update_army" request through HttpService. The local dispatch happens before the request is
 * issued.
 */
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.map;
using strange.extensions.command.impl;

namespace jalnemex.strategy.army.controller
{
    public class UpdateUnitCountCommand : Command
    {
        [Inject]
        public UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }
        
        [Inject]
        public HttpService HttpService { get; set; }
        
        public override void Execute()
        {
            UnitCountUpdatedSignal.Dispatch();
            HttpService.Request("update_army");
        }
    }
}

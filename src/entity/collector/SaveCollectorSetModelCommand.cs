/*
 * Executing the command sends the HTTP request named update_collectors through HttpService; Save
 * holds that call so it can also be invoked directly.
 */
#region

using strange.extensions.command.impl;
using jalnemex.strategy.http;
using jalnemex.strategy.services;

#endregion

namespace jalnemex.strategy.entity.collector
{
    public class SaveCollectorSetModelCommand : Command
    {
        #region QUICK ACCESS INHERITED METHODS
        
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        [Inject]
        public HttpService HttpService { get; set; }

        public override void Execute()
        {
            Save();
        }

        public void Save()
        {
            HttpService.Request("update_collectors");
        }
        #endregion
    }
}

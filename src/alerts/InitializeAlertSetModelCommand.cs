/*
 * Fills the injected AlertSetModel from the alert-descriptions resource. The loader returns the
 * file text, and the deserializer sets Descriptions on that same injected instance, so every
 * object holding the model sees the result.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.alerts
{
    public class InitializeAlertSetModelCommand : Command
    {
       	[Inject]
		public ResourceLoaderService ResourceLoaderService {get;set;}

        [Inject]
        public AlertSetModelDeserializer AlertSetModelDeserializer { get; set; }

        [Inject]
        public AlertSetModel AlertSetModel { get; set; }

        public override void Execute()
        {
            this.AlertSetModelDeserializer.Deserialize(ResourceLoaderService.LoadFile(ResourceType.AlertDescriptions), this.AlertSetModel);
        }
    }
}

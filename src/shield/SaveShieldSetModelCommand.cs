/*
 * Persists shield state as two files. The active instance is serialized to JSON under the shield
 * model resource. The purchase records are serialized by the injected serializer under the
 * purchase models resource. Both writes happen on every save, in that order.
 */
using LitJson;
using UnityEngine;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.shield
{
    public class SaveShieldSetModelCommand : Command
    {
        [Inject] public ResourceSaverService ResourceSaverService { get; set; }
        [Inject] public ShieldPurchaseMutableSetModelSerializer ShieldPurchaseMutableSetModelSerializer { get; set; }
        [Inject] public ShieldSetModel ShieldSetModel { get; set; }

        public override void Execute()
        {
            this.Save();
        }

        public void Save()
        {
            // Serialize fills this empty JsonData in place, and ToJson then turns it into text.
            var json = new JsonData();

            var serializer = new ShieldMutableModelSerializer();

            serializer.Serialize(ShieldSetModel.ShieldInstance, json);

            var fileString = json.ToJson();

            ResourceSaverService.SaverFileString(ResourceType.ShieldModel, fileString);

            var shieldPurchaseString = ShieldPurchaseMutableSetModelSerializer.Serialize(ShieldSetModel.ShieldPurchaseInstance);

            ResourceSaverService.SaverFileString(ResourceType.ShieldPurchaseModels, shieldPurchaseString);
        }
    }
}

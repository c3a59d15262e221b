/*
 * Loads the max upgrade level descriptions resource and deserializes it into the injected
 * EntityMaxUpgradeSetModel.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.entity.upgrade
{
    public class InitializeEntityMaxUpgradeSetModelCommand : strange.extensions.command.impl.Command
    {
        #region Injects

        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public EntityMaxUpgradeSetModelDeserializer EntityMaxUpgradeSetModelDeserializer { get; set; }
        [Inject] public EntityMaxUpgradeSetModel EntityMaxUpgradeSetModel { get; set; }
        #endregion

        public override void Execute()
        {
            // The text is wrapped in a one-element array because the set deserializer reads its
            // data from index 0, and the injected model is filled in place.
            EntityMaxUpgradeSetModelDeserializer.Deserialize(new string[] { ResourceLoaderService.LoadFile(ResourceType.EntityMaxUpgradeLevelDescriptions) }, EntityMaxUpgradeSetModel);
        }
    } // class InitializeEntityMaxUpgradeSetModelCommand
}

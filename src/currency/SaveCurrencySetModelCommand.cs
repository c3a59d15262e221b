/*
 * Saves every currency amount by serializing CurrencySetModel.CurrencyInstances to CSV text and
 * writing it under ResourceType.CurrencyModels. That is the resource CurrencySetModel.Initialize
 * reads back after the defaults.
 */
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.currency
{
    public class SaveCurrencySetModelCommand : Command
    {
        [Inject]
        public jalnemex.strategy.services.ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public CurrencyMutableSetModelSerializer CurrencyMutableSetModelSerializer { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        public override void Execute()
        {
            Save();
        }
        
        public void Save()
        {
            string fileContent = CurrencyMutableSetModelSerializer.Serialize(CurrencySetModel.CurrencyInstances);

            ResourceSaverService.SaverFileString(ResourceType.CurrencyModels, fileContent);
        }
    }
}

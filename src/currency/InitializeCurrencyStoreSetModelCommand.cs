/*
 * Loads the store descriptions file into a map of StoreImmutableModel keyed by id and hands it to
 * CurrencyStoreSetModel. It then initializes the in-app purchase controller and asks for product
 * details for every item. The descriptions must be in place before InitializeStore, which walks
 * them. The fetched prices come back through NativePurchaseController.OnProductFetched.
 */
using jalnemex.core.commerce;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using System.Collections.Generic;
using System.Globalization;

namespace jalnemex.strategy.currency
{
    public class InitializeCurrencyStoreSetModelCommand : Command
    {
        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }
        
        [Inject]
        public CurrencyStoreSetModel CurrencyStoreSetModel { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        [Inject]
        public InAppPurchaseController InAppPurchaseController { get; set; }

        public override void Execute()
        {
            var listDescriptions = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.StoreDescriptions), true);
            ParseCurrencyStoreDescriptions(listDescriptions);
            
            InAppPurchaseController.Initialize();
            InitializeStore();
        }
        
        /// <summary>
        /// Fixed column positions in each store descriptions row.
        /// </summary>
        private enum EntryColumns
        {
            Id = 0,
            StoreIdentifier = 1,
            Name = 2,
            CurrencyType = 3,
            Value = 4,
            Cost = 5,
            Path = 6
        }

        /// <summary>
        /// If an id appears more than once, the first row wins and later rows are skipped.
        /// int.Parse throws on a value that is not an integer.
        /// </summary>
        private void ParseCurrencyStoreDescriptions(List<string[]> list)
        {
            Dictionary<string, StoreImmutableModel> descriptions = new Dictionary<string, StoreImmutableModel>();

            foreach (string[] entry in list)
            {
                CurrencyType currencyType = EnumParser.GetEnumElementFromName<CurrencyType>(entry[(int) EntryColumns.CurrencyType]);
                var id = entry[(int) EntryColumns.Id];
                var storeId = entry[(int) EntryColumns.StoreIdentifier];
                var name = entry[(int) EntryColumns.Name];
                int value = int.Parse(entry[(int) EntryColumns.Value]);
                // The invariant culture makes the cost always use a dot as the decimal separator,
                // whatever the device locale.
                float cost = float.Parse(entry[(int) EntryColumns.Cost], CultureInfo.InvariantCulture);
                StoreImmutableModel description = new StoreImmutableModel(id, storeId, name, currencyType, value, cost, entry[(int) EntryColumns.Path]);

                //added primary keys as they wont be changed
                if (!descriptions.ContainsKey(id))
                {
                    descriptions.Add(id, description);
                }
            }

            // Replaces the whole map in one step rather than merging into an old one.
            CurrencyStoreSetModel.StoreDescriptions = descriptions;
        }

        /// <summary>
        /// IsInitialized is checked for each item. If the controller is not ready, no details are
        /// requested and every LocalizedPrice stays "Loading".
        /// </summary>
        private void InitializeStore()
        {
            foreach (KeyValuePair<string, StoreImmutableModel> storeBundleType in CurrencyStoreSetModel.StoreDescriptions)
            {
                if (InAppPurchaseController.IsInitialized())
                {
                    InAppPurchaseController.GetProductDetails(storeBundleType.Value.StoreIdentifier);
                }
            }
        }
    }
}

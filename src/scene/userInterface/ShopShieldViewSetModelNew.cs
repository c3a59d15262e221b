/*
 * Loads the shop descriptions of shields from a CSV resource. Initialize reads the file, splits it
 * into rows, and builds one ShieldDescribableModel per row, keyed by its parsed ShieldType.
 * Lookups return null for a type that has no row. Initialize must run before any lookup, because
 * the dictionary is created there.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.shield;
using jalnemex.strategy.strings;

public class ShieldDescribableModel {

    /// <summary>
    /// Column positions within a row, so ShieldType is at 0, Name at 1, Description at 2, IconPath
    /// at 3 and GreyIconPath at 4. A row needs at least five cells.
    /// </summary>
    private enum EntryColumns {
        ShieldType = 0,
        Name,
        Description,
        IconPath,
        GreyIconPath,
    }

    public ShieldDescribableModel(string[] entry, EnumParser parser) {
        // The first cell is converted from its name to the ShieldType enum through the injected
        // parser.
        ShieldType = parser.GetEnumElementFromName<ShieldType>(entry[(int)EntryColumns.ShieldType]);
        Name = entry[(int)EntryColumns.Name];
        Description = entry[(int)EntryColumns.Description];
        IconPath = entry[(int)EntryColumns.IconPath];
        GreyIconPath = entry[(int)EntryColumns.GreyIconPath];
    }

    public ShieldType ShieldType { get; private set; }
    public string Name;
    public string Description;
    public string IconPath;
    public string GreyIconPath;
}

namespace jalnemex.strategy.scene.userInterface {

    public class ShopShieldViewSetModel {

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }
        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }
		[Inject]
		public EnumParser EnumParser { get; set; }

        public Dictionary<ShieldType, ShieldDescribableModel> ShieldViewDescriptions;

		public void Initialize() {
            List<string[]> list = CSVFileParserService.GetRowDataListFromDataString(this.ResourceLoaderService.LoadFile(ResourceType.ShieldShopDescriptions), true);
            this.ParseShieldViewDescriptions(list);
        }

        private void ParseShieldViewDescriptions(List<string[]> list) {
            // A new dictionary replaces any earlier one, so calling Initialize again reloads
            // everything. Add throws if two rows parse to the same ShieldType.
            ShieldViewDescriptions = new Dictionary<ShieldType, ShieldDescribableModel>();
            foreach(string[] entry in list) {
                ShieldDescribableModel model = new ShieldDescribableModel(entry, this.EnumParser);
                ShieldViewDescriptions.Add(model.ShieldType, model);
            }
        }

        public ShieldDescribableModel GetShieldViewDescription(ShieldType shieldType) {
            // Returns null rather than throwing for a shield type with no row.
            return ShieldViewDescriptions.ContainsKey(shieldType) ? ShieldViewDescriptions[shieldType] : null;
        }
    }

}

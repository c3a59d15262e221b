/*
 * Checks the CSV reading that the game's config tables rest on. Rows written by
 * CSVFileParserService must read back without their header. GetCsvJsonData must turn a CSV text
 * into header-keyed JsonData rows. Serializers must build collector configs and unit prices from
 * those rows. The last test wires a serializer into a load pipeline and a GameConfigEntry
 * registered with GameConfigs, so a loaded table can be looked up by its typed key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.serialization.universal;
using jalnemex.core.collections;
using jalnemex.core.persistance;
using jalnemex.strategy.army;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using LitJson;
using Xunit;

namespace Game.Tests
{
	public class DataParsingTests
	{
		/// <summary>
		/// Splits the text on commas into one JsonData per data row; the header supplies the keys,
		/// so index 0 of the result is the first row after the header.
		/// </summary>
		private static List<JsonData> CsvRows(string csv)
		{
			return new StringReader(csv).GetCsvJsonData(',').ToList();
		}

		[Fact]
		public void CsvRowsWrittenWithBarsAreReadBackWithoutTheHeader()
		{
			var parser = new CSVFileParserService();
			// The three rows differ in width: a header pair, a data pair and a single cell. This
			// shows that each row read back keeps its own length.
			string data = parser.GetDataStringFromRowDataList(new List<string[]> { new[] { "id", "level" }, new[] { "7", "3" }, new[] { "solo" } });

			// Every newline becomes CRLF before reading, so the reader must accept Windows line
			// ends as well as the ones the writer produced.
			List<string[]> rows = parser.GetRowDataListFromDataString(data.Replace("\n", "\r\n"));

			Assert.Equal(new[] { "7", "3" }, rows[0]);
			Assert.Equal(new[] { "solo" }, rows[1]);
			// Two rows come back from three written, because the first written row is taken as the
			// header and dropped.
			Assert.Equal(2, rows.Count);
		}

		[Fact]
		public void CollectorConfigReadsEachLevelledColumnIntoItsOwnTable()
		{
			// Columns named Name(LevelN) go into a per-level table keyed by N; the Note column
			// matches no field and must not break the row.
			var rows = CsvRows("EntityType,CurrencyType,DialogType,Capacity(Level1),Capacity(Level2),ProductionRate(Level2),CollectionThreshold(Level1),Note\n" +
				"GoldMine,Gold,None,500,1000,2.5,0.1,x\n");

			CollectorConfigEntry entry = new CollectorConfigEntrySerializer().Deserialize(rows[0]);

			Assert.Equal(EntityType.GoldMine, entry.EntityType);
			Assert.Equal(CurrencyType.Gold, entry.CurrencyType);
			Assert.Equal(2, entry.Capacity.Count);
			Assert.Equal(1000, entry.Capacity[2]);
			Assert.Equal(2.5f, entry.ProductionRate[2]);
			// ProductionRate has only a Level2 column, so its table holds no key 1 at all rather
			// than a default value.
			Assert.False(entry.ProductionRate.ContainsKey(1));
			Assert.Equal(0.1f, entry.CollectionThreshold[1]);
			// GetMaxKey gives the highest level present in the table, here 2 from
			// Capacity(Level2).
			Assert.Equal(2, entry.Capacity.GetMaxKey());
		}

		[Fact]
		public void UnitPricesFollowTheirColumnsAndTheLastPriceServesHigherLevels()
		{
			// Row 4 leaves Price(Level2) blank, so its prices are 10 and 30 in column order with
			// the blank skipped; row 5 has every price blank.
			var rows = CsvRows("ID,EntityType,CurrencyType,Price(Level1),Price(Level2),Price(Level3)\n" +
				"4,Turret,Water,10,,30\n" +
				"5,Wall,Gold,,,\n");
			var serializer = new UnitPriceDataSerializer();

			UnitPriceData priced = serializer.Deserialize(rows[0]);
			UnitPriceData unpriced = serializer.Deserialize(rows[1]);

			Assert.Equal(4, priced.ID);
			Assert.Equal(new[] { 10, 30 }, priced.Prices.Select(p => p.Amount));
			Assert.Equal(CurrencyType.Water, priced.GetPrice(1).Type);
			// Level 5 lies past the two prices, so the last one, 30, answers for it.
			Assert.Equal(30, priced.GetPrice(5).Amount);
			// With every price blank, Prices stays null, yet GetPrice(0) still answers with an
			// amount of 0 instead of failing.
			Assert.Null(unpriced.Prices);
			Assert.Equal(0, unpriced.GetPrice(0).Amount);
		}

		[Fact]
		public void ConfigTablesAreFoundByTheirKeyAndTheFirstRowOfAKeyStays()
		{
			// Each config is keyed by its EntityType, and keys are compared with
			// EntityTypeEqualityComparer.Default.
			var entry = new GameConfigEntry<CollectorConfigEntry, EntityType>(x => x.EntityType, EntityTypeEqualityComparer.Default)
			{
				Loader = new GroupFileLoadPipeline<CollectorConfigEntry>
				{
					CollectionSerializer = new CsvCollectionSerializer<CollectorConfigEntry> { Serializer = new CollectorConfigEntrySerializer() }
				}
			};
			var configs = new GameConfigs();
			configs.AddRepository(entry);

			// GoldMine appears twice; its second row (Water, 900) must not replace the first
			// (Gold, 500).
			entry.Load(CsvRows("EntityType,CurrencyType,Capacity(Level1)\nGoldMine,Gold,500\nWaterPump,Water,300\nGoldMine,Water,900\n"));

			// Three rows share two keys, so the repository holds two entries.
			Assert.Equal(2, entry.Repository.Count());
			Assert.Equal(CurrencyType.Gold, configs.Get<CollectorConfigEntry, EntityType>(EntityType.GoldMine).CurrencyType);
			Assert.Equal(300, configs.Get<CollectorConfigEntry>(EntityType.WaterPump).Capacity[1]);
			Assert.Null(configs.Get<CollectorConfigEntry, EntityType>(EntityType.Turret));
			// The untyped Get finds WaterPump by its enum value, but the name given as a string
			// finds nothing and yields null.
			Assert.Null(configs.Get<CollectorConfigEntry>("GoldMine"));
		}
	}
}

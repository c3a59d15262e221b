using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class DataParsingTests
	{
		[Fact]
		public void CsvRowsWrittenWithBarsAreReadBackWithoutTheHeader()
		{
			var parser = new CSVFileParserService();
			string data = parser.GetDataStringFromRowDataList(new List<string[]> { new[] { "id", "level" }, new[] { "7", "3" }, new[] { "solo" } });

			List<string[]> rows = parser.GetRowDataListFromDataString(data.Replace("\n", "\r\n"));

			Assert.Equal(new[] { "7", "3" }, rows[0]);
			Assert.Equal(new[] { "solo" }, rows[1]);
			Assert.Equal(2, rows.Count);
		}
	}
}

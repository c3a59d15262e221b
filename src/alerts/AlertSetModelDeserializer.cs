/*
 * Builds an AlertSetModel from CSV text, one description per data row. Column 0 holds the message
 * type name, column 1 the variable count, column 2 the text format and column 3 the alert type
 * name. Enum names are resolved through the injected EnumParser.
 */
using jalnemex.strategy.serialization;
using System.Collections.Generic;

namespace jalnemex.strategy.alerts
{
    public class AlertSetModelDeserializer : IDeserializer<AlertSetModel, string>
    {
        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public AlertSetModel Deserialize(string data)
        {
            AlertSetModel instance = new AlertSetModel();
            // Fills a new instance through the overload below, so both overloads parse the same
            // way.
            Deserialize(data, instance);
            return instance;
        }

        public void Deserialize(string data, AlertSetModel instance)        
        {
            List<string[]> rowDataList = this.CSVFileParserService.GetRowDataListFromDataString(data, true); // 2nd parm :: bool headerExists           
            Dictionary<AlertMessageType, AlertImmutableModel> descriptions = new Dictionary<AlertMessageType, AlertImmutableModel>();

            foreach (string[] entry in rowDataList)
            {
                AlertMessageType alertMessageType = this.EnumParser.GetEnumElementFromName<AlertMessageType>(entry[0]);
                AlertType alertType = this.EnumParser.GetEnumElementFromName<AlertType>(entry[3]);

                // The ID is the integer value of the message type enum. A non-numeric variable
                // count makes int.Parse throw.
                AlertImmutableModel alertImmutableModel = new AlertImmutableModel { ID = (int)alertMessageType, MessageType = alertMessageType, VariableCount = int.Parse(entry[1]), TextFormat = entry[2], Type = alertType };
                // Dictionary.Add throws on a repeated message type, so each type may appear in
                // only one row.
                descriptions.Add(alertMessageType, alertImmutableModel);
            }

            // The dictionary is assigned only after every row has parsed, so a row that throws
            // leaves the instance's previous Descriptions unchanged.
            instance.Descriptions = descriptions;
        }
    }
}

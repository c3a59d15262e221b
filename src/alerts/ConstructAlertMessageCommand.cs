/*
 * Builds alert text from a message type and its parts, then dispatches it for display together
 * with its alert type; nothing happens while the tutorial is active. Static text uses the first
 * part as the message and an optional second part that names the alert type. Other message types
 * look up their configuration, localize its format and fill in the placeholders.
 */
using jalnemex.strategy.localization;
using jalnemex.strategy.missions;
using strange.extensions.command.impl;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using jalnemex.core.persistance;
namespace jalnemex.strategy.alerts
{
    public class ConstructAlertMessageCommand : Command
    {
        [Inject]
        public DisplayMessageSignal DisplayMessageSignal { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public AlertMessageType AlertMessageType { get; set; }

        [Inject]
        public List<object> AlertParts { get; set; }

        [Inject]
        public Tutorial Tutorial { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        public override void Execute()
        {
            if (Tutorial.Active)
            {
                return;
            }
            if (AlertMessageType == AlertMessageType.StaticText)
            {
                var message = AlertParts.Count > 0 ? AlertParts[0].ToString() : string.Empty;
                // With no second part the alert shows as Normal; with no parts at all the message
                // is empty.
                var type = AlertParts.Count > 1 ? EnumParser.GetEnumElementFromName<AlertType>(AlertParts[1].ToString())
                                                : AlertType.Normal;

                DisplayMessageSignal.Dispatch(message, type);
            }
            else
            {
                var data = GameConfigs.Get<AlertImmutableModel>(AlertMessageType);
                // If there is no configuration for this message type, nothing is shown or logged.
                if (data != null)
                {
                    int variableCount = data.VariableCount;
                    // Placeholders are filled only when the part count exactly matches the
                    // configured count; otherwise an error is logged and nothing is shown.
                    if (variableCount == AlertParts.Count)
                    {
                        string rawMessage = LocalizationModel.GetLocalizedValue(data.TextFormat);
                        AlertType alertType = data.Type;

                        var builder = new StringBuilder(rawMessage);
                        int counter = 0;

                        //We replacing formats such as {0}, {1} ... etc with passed string/numbers from AlertParts list
                        foreach (object obj in AlertParts)
                        {
                            // Counter 0 gives the key {0}. With the format 'Need {0} {1}' and the
                            // parts 5 and Gold, the text becomes 'Need 5 Gold', and every repeat
                            // of a key is replaced.
                            var key = string.Format("{{{0}}}", counter);
                            builder.Replace(key, obj.ToString());
                            counter++;
                        }
                        string oof = builder.ToString();
                        DisplayMessageSignal.Dispatch(oof, alertType);
                    }
                    else
                    {
                        Debug.LogError("Passed Variables in message are not equals with required");
                    }
                }
            }
        }
    }
}

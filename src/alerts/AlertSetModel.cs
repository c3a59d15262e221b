/*
 * Holds the pre-defined alert descriptions keyed by message type and looks one up by type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jalnemex.strategy.alerts
{
    // given model of pre defined alerts
    public class AlertSetModel
    {
        public Dictionary<AlertMessageType, AlertImmutableModel> Descriptions;

        public AlertSetModel()
        {
        }

        public AlertImmutableModel GetDescription(AlertMessageType messageType)
        {
            // Descriptions must already be assigned, for example by the deserializer; a type with
            // no entry yields null rather than throwing.
            return Descriptions.ContainsKey(messageType) ? Descriptions[messageType] : null;
        }

    }
}

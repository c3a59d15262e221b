/*
 * Builds the saved row for a laboratory that is reset to its starting state. Only the ID is kept
 * from the instance, and the other four columns hold the same defaults as the
 * LaboratoryMutableModel constructor. The column order matches LaboratoryMutableModelSerializer:
 * ID, state, research, target, end time.
 */
using System;
using jalnemex.strategy.serialization;
using UnityEngine;
using jalnemex.strategy.strings;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.entity.laboratory
{
    public class LaboratoryDefaultMutableModelSerializer : ISerializer<LaboratoryMutableModel, string[]>
    {
        public string[] Serialize(LaboratoryMutableModel instance)
        {
            string[] rowData = new string[5];

            rowData[0] = instance.ID.ToString();
            rowData[1] = LaboratoryStateType.Idle.ToString();
            rowData[2] = ResearchType.None.ToString();
            rowData[3] = "-1";
            rowData[4] = DateTime.MinValue.ToString();

            return rowData;
        }
    }
}

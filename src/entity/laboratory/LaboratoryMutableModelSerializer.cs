/*
 * Turns a laboratory's current state into a five-column string row: ID, state name, research name,
 * target ID and end time. It has the same column layout as the default serializer. The end time
 * goes through DateTime.ToString, so its text follows the current culture.
 */
using jalnemex.core;
using jalnemex.strategy.serialization;
using UnityEngine;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.entity.laboratory
{
	public class LaboratoryMutableModelSerializer : ISerializer<LaboratoryMutableModel, string[]>
	{
        public string[] Serialize(LaboratoryMutableModel instance)
		{
            string[] rowData = new string[5];

            rowData[0] = instance.ID.ToString();
            rowData[1] = instance.StateType.ToString();
            rowData[2] = instance.Research.ToString();
            rowData[3] = instance.TargetID.ToString();
            rowData[4] = instance.ResearchEndTime.ToString();

            return rowData;
        }
	}
}

/*
 * Turns an obstacle's current state into a three-column string row: ID, state name and Timestamp
 * text. This is the column order read by ObstacleMutableModel's CSV constructor.
 */
using jalnemex.core;
using jalnemex.strategy.http;
using jalnemex.strategy.serialization;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.entity.obstacle
{
	public class ObstacleMutableModelSerializer : ISerializer<ObstacleMutableModel, string[]>
	{
        public string[] Serialize(ObstacleMutableModel instance)
		{
            string[] rowData = new string[3];

            rowData[0] = instance.ID.ToString();
            rowData[1] = instance.StateType.ToString();
            rowData[2] = instance.Timestamp.ToString();

            return rowData;
        }
    }
}

/*
 * Builds the saved row for an obstacle reset to its starting state. Only the ID is kept from the
 * instance, followed by Idle and an empty third column in place of a timestamp. The column order
 * matches ObstacleMutableModelSerializer.
 */
using jalnemex.core;
using jalnemex.strategy.http;
using jalnemex.strategy.serialization;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleDefaultMutableModelSerializer : ISerializer<ObstacleMutableModel, string[]>
    {
        public string[] Serialize(ObstacleMutableModel instance)
        {
            string[] rowData = new string[3];

            rowData[0] = instance.ID.ToString();
            rowData[1] = ObstacleStateType.Idle.ToString();
            rowData[2] = string.Empty;
            return rowData;
        }
    }
}

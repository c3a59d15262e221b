/*
 * Holds one troop type's level and the number of its units for a battle log entry.
 */
using System;
using jalnemex.strategy.entity;

public class LogTroopModel {
    public LogTroopModel(EntityType type, int level, int count ) {
        Type = type;
        Level = level;
        Count = count;
    }

    public EntityType Type { get; set; }

    public int Level { get; set; }

    public int Count { get; set; }
}

using UnityEngine;
using System;

namespace jalnemex.strategy.core {
    /*
        represents building/unit/technology entity in build/playfield conditions
    */
    public struct ConfigEntity {
        public ConfigEntityType Type;
        /// <summary>
        /// SubType is interpreted according to Type.
        /// </summary>
        public int SubType;
        public int Level;
    }

    /*
        represents the number of entities used
    */
    public struct ConfigEntityCount {
        public ConfigEntity ConfigEntity;
        /// <summary>
        /// How many of ConfigEntity are involved.
        /// </summary>
        public int Count;
    }

    public enum ConfigEntityType {
        None,
        Resources,
        Units,
        Building,
        Upgrade,
        Research,
        Boost,
        SpeedupToken,
        Builder,
        Obstacle
    }


    public enum GameEntityType {
        None,
        Unit,
        Building,
        MapTile
    }

    /*
        abstract representation of data type provider that can request data based on known config entity
    */
    public interface IConfigEntity {
        /// <summary>
        /// Supplies the config entity for a known object.
        /// </summary>
        ConfigEntity Get();
    }

    public interface IConfigEntityForLevel {
        ConfigEntity Get( int level );
    }

	public struct Transaction
	{
		/// <summary>
		/// Pairs two counted entities, for example the item given and the price paid.
		/// </summary>
		public ConfigEntityCount First;
        public ConfigEntityCount Second;
	}
}

/*
 * Static per-type unit definition: movement speed, housing space, movement mask and size, plus
 * checks that sort unit types into battle and flying groups. Both checks switch on Type, and every
 * type IsFlyingUnit accepts is also accepted by IsBattleUnit.
 */
using jalnemex.core;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.entity;
using UnityEngine;
using jalnemex.core;
using Assets.Scripts.serialization.universal;
using jalnemex.core.serialization;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.entity;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.army
{
    public class UnitData : IHaveID
    {
        public int ID { get; set; }

        public EntityType Type { get; set; }

        public float BaseMovementSpeed { get; set; }

        /// <summary>
        /// Housing space the unit takes up; UnitDataHousingSpaceComparer orders units by this
        /// value.
        /// </summary>
        public int HousingSpace;

        public MovementMask MovementMask;

        public Vector2 Size;

        /// <summary>
        /// True only for the nine listed types; any type not listed here returns false.
        /// </summary>
        public bool IsBattleUnit()
        {
            switch (Type)
            {
                case EntityType.Gunner:
                case EntityType.Sniper:
                case EntityType.Goliath:
                case EntityType.Thief:
                case EntityType.Bomber:
                case EntityType.FlameThrowerUnit:
                case EntityType.RocketLauncherUnit:
                case EntityType.Aviator:
                case EntityType.AirBomber:
                    return true;
            }
            
            return false;
        }

        public bool IsFlyingUnit()
        {
            switch (Type)
            {
                case EntityType.Aviator:
                case EntityType.AirBomber:
                    return true;
            }

            return false;
        }
    }
}

/*
 * Packs an entity kind and a numeric id into one integer that serves as its hash code, and maps
 * scene entity types onto the building/unit split. The packed value is Type × 1,000,000 + ID.
 * FromHashCode reverses it, and == compares those packed values, while GameEntityEqualityComparer
 * compares the two fields directly so entities can key dictionaries and sets. InteractionEntity
 * pairs a source entity with a target entity.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.core
{
    public struct GameEntity
    {
        public GameEntityType Type;
        public int ID;

        public override int GetHashCode()
        {
            // Type fills the millions and ID the remainder, so FromHashCode recovers both fields
            // only for non-negative IDs below 1,000,000. For example, Type value 2 with ID 37
            // packs to 2,000,037.
            return (int) Type * 1000000 + ID;
        }

        public bool IsEmpty
        {
            // True only for the default struct, which is exactly what Empty returns.
            get { return this.Type == 0 && this.ID == 0; }
        }

        public static GameEntity Empty { get { return default(GameEntity); } }

        /// <summary>
        /// Integer division gives the Type and the remainder gives the ID, so 2,000,037 becomes
        /// Type value 2 and ID 37. C# truncates toward zero, so a negative input yields negative
        /// parts.
        /// </summary>
        public static GameEntity FromHashCode(int hashCode)
        {
            return new GameEntity()
            {
                Type = (GameEntityType)(hashCode / 1000000),
                ID = hashCode % 1000000
            };
        }

        public static GameEntity Unit(int id)
        {
            return new GameEntity()
            {
                ID = id,
                Type = GameEntityType.Unit
            };
        }

        public static GameEntity Building(int id)
        {
            return new GameEntity()
            {
                ID = id,
                Type = GameEntityType.Building
            };
        }

        /// <summary>
        /// Compares packed codes rather than fields, so it depends on the same ID range as
        /// GetHashCode.
        /// </summary>
        public static bool operator ==(GameEntity first, GameEntity second)
        {
            return first.GetHashCode() == second.GetHashCode();
        }

        public static bool operator !=(GameEntity first, GameEntity second)
        {
            return !(first == second);
        }
    }

    public static class GameEntityExtensions
    {
        public static bool IsBuilding(this GameEntity gameEntity)
        {
            return gameEntity.Type == GameEntityType.Building;
        }

        public static bool IsUnit(this GameEntity gameEntity)
        {
            return gameEntity.Type == GameEntityType.Unit;
        }

        /// <summary>
        /// Case labels in the first group produce a building key and those in the second group
        /// produce a unit key, both carrying the given ID.
        /// </summary>
        public static GameEntity Get(entity.EntityType entityType, int ID)
        {
            switch (entityType)
            {
                case entity.EntityType.Headquarters:
                case entity.EntityType.BuildersDock:
                case entity.EntityType.WaterPump:
                case entity.EntityType.WaterStorage:
                case entity.EntityType.GoldMine:
                case entity.EntityType.GoldStorage:
                case entity.EntityType.AllianceHome:
                case entity.EntityType.ArmyCamp:
                case entity.EntityType.TrainingCenter:
                case entity.EntityType.ArmyLaboratory:
                case entity.EntityType.Turret:
                case entity.EntityType.SniperTower:
                case entity.EntityType.Wall:
                case entity.EntityType.MineLauncher:
                case entity.EntityType.OilTrap:
                case entity.EntityType.AirDefence:
                case entity.EntityType.GraveTrap:
                case entity.EntityType.FlameThrower:
                case entity.EntityType.SparkCloud:
                case entity.EntityType.NapalmTrap:
                case entity.EntityType.TeslaTower:
                case entity.EntityType.TeslaCloud:
                case entity.EntityType.RocketLauncher:
                case entity.EntityType.Airplane:
                case entity.EntityType.Car:
                case entity.EntityType.Junk:
                case entity.EntityType.Log:
                case entity.EntityType.Rock1:
                case entity.EntityType.Rock2:
                case entity.EntityType.Rock3:
                case entity.EntityType.Rock4:
                case entity.EntityType.Rock5:
                case entity.EntityType.Stump1:
                case entity.EntityType.Stump2:
                case entity.EntityType.Tires:
                case entity.EntityType.Tree1:
                case entity.EntityType.Tree2:
                case entity.EntityType.Altar:
                case entity.EntityType.Bomb:
                case entity.EntityType.Bones1:
                case entity.EntityType.Bones2:
                case entity.EntityType.Bones3:
                case entity.EntityType.Egg:
                case entity.EntityType.Rock6:
                case entity.EntityType.Mine:

                    return GameEntity.Building(ID);
                
                case entity.EntityType.Gunner:
                case entity.EntityType.Sniper:
                case entity.EntityType.Goliath:
                case entity.EntityType.Thief:
                case entity.EntityType.Bomber:
                case entity.EntityType.FlameThrowerUnit:
                case entity.EntityType.RocketLauncherUnit:
                case entity.EntityType.Aviator:
                case entity.EntityType.AirBomber:
                case entity.EntityType.Villager:
                case entity.EntityType.BuilderUnit:
                    return GameEntity.Unit(ID);

                // Any other type yields Empty and ignores the ID argument, so callers can detect
                // an unmapped type with IsEmpty.
                default:
                    return GameEntity.Empty;
            }
        }
    }

    /// <summary>
    /// Equality compares ID and Type field by field, while hashing uses the packed code. Equal
    /// fields always give equal hashes, which keeps the comparer consistent for dictionaries.
    /// </summary>
    public class GameEntityEqualityComparer : IEqualityComparer<GameEntity>
    {
        static GameEntityEqualityComparer _default;

        public GameEntityEqualityComparer()
        {
        }

        public static GameEntityEqualityComparer Default
        {
            // The shared instance is created on the first read and reused afterwards.
            get { return _default ?? (_default = new GameEntityEqualityComparer()); }
        }

        public bool Equals(GameEntity x, GameEntity y)
        {
            return x.ID.Equals(y.ID) && ((int) x.Type).Equals((int) y.Type);
        }

        public int GetHashCode(GameEntity obj)
        {
            return obj.GetHashCode();
        }
    }

    public class InteractionEntity
    {
        public GameEntity Source;

        public GameEntity Target;
    }
}

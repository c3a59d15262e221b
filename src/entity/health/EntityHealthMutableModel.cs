/*
 * Holds one entity's current hitpoints by ID, never below zero.
 */
using jalnemex.core;

namespace jalnemex.strategy.entity.health 
{
    public class EntityHealthMutableModel : IHaveID
    {
        private float hitpoints;
        public EntityHealthMutableModel(int id) {
            this.ID = id;
        }

        public float Hitpoints {
            get {
                return hitpoints;
            }
            set {
                // Negative results clamp to zero, so 10 hitpoints minus 25 damage stores 0, not
                // -15.
                hitpoints = value > 0 ? value : 0;
            }
        }

        public bool IsDead()
        {
            return this.Hitpoints <= 0;
        }

        public int ID { get; set; }
    }
}

/*
 * Splits the battle cache text into queued battle strings, then immediately loads the oldest
 * queued battle into the injected CachedBattleModel.
 */
namespace jalnemex.strategy.scene.battlesite
{
    public class BattleCacheModelDeserializer : serialization.IDeserializer<BattleCacheModel, string>
    {
        [Inject]
        public CachedBattleModel CachedBattleModel { get; set; }

        [Inject]
        public CachedBattleModelDeserializer CachedBattleModelDeserializer { get; set; }

        public BattleCacheModel Deserialize(string data)
        {
            BattleCacheModel instance = new BattleCacheModel();
            Deserialize(data, instance);
            return instance;
        }

        public void Deserialize(string data, BattleCacheModel instance)
        {
            // Line endings are unified to "\n", so the queued battle strings contain only "\n"
            // breaks whatever newline style the saved text used.
            data = data.Replace("\r\n", "\n");
            data = data.Replace("\r", "\n");

            // Entries are separated by '@'. Empty pieces, such as the one after a trailing '@',
            // are skipped. Entries are appended to whatever the queue already holds.
            var lines = data.Split('@');

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i] != string.Empty)
                {
                    instance.CachedBattles.Enqueue(lines[i]);
                }
            }

            // The head of the queue is removed and parsed into CachedBattleModel. With an empty
            // queue and data "A@B@", A becomes the current battle and the queue ends as [B]. With
            // no entries, CachedBattleModel is left untouched.
            if (instance.CachedBattles.Count > 0)
            {
                CachedBattleModelDeserializer.Deserialize(instance.CachedBattles.Dequeue(), CachedBattleModel);
            }
        }
    }
}

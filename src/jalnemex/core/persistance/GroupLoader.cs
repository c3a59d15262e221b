/*
 * Base for loaders that produce a list: Results starts empty, and subclasses fill it from DataPath
 * or from supplied JSON records. Dump adds raw records to a caller's buffer.
 */
using System.Collections.Generic;
using LitJson;

namespace jalnemex.core.persistance
{
    public abstract class GroupLoader<T> : ILoader
    {
        public List<T> Results { get; set; }
        public UnityPath DataPath { get; set; }
        
        protected GroupLoader()
        {
            Results = new List<T>();
        }

        public abstract void Load();
        public abstract void Load(IEnumerable<JsonData> data);
        public abstract bool IsReady();
        public abstract bool Dump(IList<JsonData> buffer);
    }
}

/*
 * Base for loaders that produce one value: subclasses set Result from DataPath or from supplied
 * JSON records. Dump adds raw records to a caller's buffer.
 */
using System.Collections.Generic;
using LitJson;

namespace jalnemex.core.persistance
{
    public abstract class SingleLoader<T> : ILoader
    {
        public T Result;
        public UnityPath DataPath { get; set; }
    
        protected SingleLoader() { }
        public abstract void Load();
        public abstract void Load(IEnumerable<JsonData> data);
        public abstract bool IsReady();
        
        public abstract bool Dump(IList<JsonData> buffer);
    }
}

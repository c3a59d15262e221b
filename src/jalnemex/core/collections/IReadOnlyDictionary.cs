/*
 * A read-only key-value view whose bulk reads fill a list the caller passes and return a bool,
 * alongside a count, an indexer and a key check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.core.collections
{
    public interface IReadOnlyDictionary<TKey, TValue> {

        int Count { get; }
      
        TValue this[TKey key] { get; }
      
        bool GetKeys(IList<TKey> buffer);
    
        bool GetValues(IList<TValue> buffer);
      
        bool GetKeyValues(IList<KeyValuePair<TKey, TValue>> buffer);
      
        bool ContainsKey(TKey key);  
    }
}

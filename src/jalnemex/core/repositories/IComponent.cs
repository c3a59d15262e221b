/*
 * Holds values stored by an owner key, with lookup and existence checks by owner, listing of keys
 * or values into a caller's list, and an update of a value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.core.repositories
{
    public interface IComponent<TValue, TKey>
    {
        TValue GetByOwner(TKey key);

        bool ExistsByOwner(TKey key);

        void GetKeys(IList<TKey> buffer);

        void GetValues(IList<TValue> buffer);

        bool Update(TValue value);
    }
}

/*
 * Gives read access to entries with an ID: by position through the indexer, by ID, an existence
 * check, a count and enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.core.repositories
{
    public interface IReadOnlyRepository<T> where T : IHaveID
    {
        T this[int index] { get; }

        T GetByID(int ID);

        bool Exists(int ID);

        int Count();

        IEnumerable<T> Items();
    }
}

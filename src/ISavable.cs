/*
 * Implemented by anything that can persist itself through a parameterless Save call.
 */
using UnityEngine;

public interface ISavable
{
    void Save();
}

/*
 * Serializes one T into a caller's node, but Deserialize takes a list to fill and returns a bool
 * instead of returning the value.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts.serialization.universal
{
    public interface ISmartSerializer<T>
    {
        void Serialize(T value, JsonData jsonData);
        bool Deserialize(JsonData jsonData, IList<T> buffer);
    }
}

/*
 * Maps one T to and from a LitJson node, and Serialize writes into a node the caller supplies.
 */
using LitJson;

namespace Assets.Scripts.serialization.universal
{
    public interface ISerializer<T>
    {
        void Serialize(T value, JsonData jsonData);

        T Deserialize(JsonData jsonData);
    }
}

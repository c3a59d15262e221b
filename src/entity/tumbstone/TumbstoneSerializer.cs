/*
 * Converts TumbstoneData to and from LitJson data under fixed keys. The ID is written as a number,
 * and the other three values are written as strings with ToString. Reading uses TryInt and
 * TryFloat. The spread percentage is stored under the key MaxTumbstonePerc, not under its field
 * name.
 */
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.entity.tumbstone
{
    public class TumbstoneSerializer : ISerializer<TumbstoneData>
    {
        protected const string ID                = "id";
        protected const string UnitsAttackedMin  = "UnitsAttackedMin";
        protected const string UnitsAttackedMax  = "UnitsAttackedMax";
        protected const string MaxTumbstonePerc  = "MaxTumbstonePerc";

        public void Serialize(TumbstoneData value, JsonData jsonData)
        {
            jsonData[ID]          = value.ID;
            jsonData[UnitsAttackedMin] = value.UnitsAttackedMin.ToString();
            jsonData[UnitsAttackedMax] = value.UnitsAttackedMax.ToString();
            // Float ToString follows the current culture's number format.
            jsonData[MaxTumbstonePerc] = value.MaxSpreadPercentage.ToString();
        }

        public TumbstoneData Deserialize(JsonData jsonData)
        {
            return new TumbstoneData
            {
                ID         = jsonData[ID].TryInt(),
                UnitsAttackedMin    = jsonData[UnitsAttackedMin].TryInt(),
                UnitsAttackedMax    = jsonData[UnitsAttackedMax].TryInt(),
                MaxSpreadPercentage = jsonData[MaxTumbstonePerc].TryFloat()
            };
        }
    }
}

/*
 * Maps each Contract field to a fixed JSON key and reads it back from the same key. Serialize and
 * Deserialize must use the same keys, and each field is read through a Try helper on the value
 * found under its key.
 */
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.contracts.model.serialization
{
    /// <summary>
    /// Saves and loads contracts. Enums are written by name and times as tick counts, so a save
    /// reads back the same whatever the culture.
    /// </summary>
    public class ContractSerializer : ISerializer<Contract>
    {
        /// <summary>
        /// These names are part of the saved format: if one is renamed, older saves no longer match
        /// that key when read.
        /// </summary>
        protected const string ID = "ID";
        protected const string Type = "Type";
        protected const string ContractSubType = "ContractSubType";
        protected const string State = "State";
        protected const string EntityId = "EntityId";
        protected const string TargetEntity = "TargetEntity";
        protected const string Duration = "Duration";
        protected const string Created = "Created";
        protected const string StartTime = "StartTime";
        protected const string EndTime = "EndTime";

        public void Serialize(Contract value, JsonData jsonData)
        {
            jsonData[ID] = value.ID;
            // Written as the enum member's name and parsed by StringtoEnum, so renaming an enum
            // member changes the saved text and breaks the match.
            jsonData[Type] = value.Type.ToString();
            // The sub-type is stored as a plain number, unlike Type and State.
            jsonData[ContractSubType] = value.ContractSubType;
            jsonData[State] = value.State.ToString();
            jsonData[EntityId] = value.EntityId;
            jsonData[TargetEntity] = value.TargetEntity;
            jsonData[Duration] = value.Duration;
            // The whole 64-bit tick count is written as a string and read back by
            // TryDateTimeFromTicks.
            jsonData[Created] = value.Created.Ticks.ToString();
            jsonData[StartTime] = value.StartTime.Ticks.ToString();
            jsonData[EndTime] = value.EndTime.Ticks.ToString();
        }

        public Contract Deserialize(JsonData jsonData)
        {
            return new Contract
            {
                ID = jsonData.GetByKey(ID).TryInt(),
                Type = jsonData.StringtoEnum<ContractType>(Type),
                ContractSubType = jsonData.GetByKey(ContractSubType).TryInt(),
                State = jsonData.StringtoEnum<ContractState>(State),
                EntityId = jsonData.GetByKey(EntityId).TryInt(),
                TargetEntity = jsonData.GetByKey(TargetEntity).TryInt(),
                Duration = jsonData.GetByKey(Duration).TryInt(),
                Created = jsonData.GetByKey(Created).TryDateTimeFromTicks(),
                StartTime = jsonData.GetByKey(StartTime).TryDateTimeFromTicks(),
                EndTime = jsonData.GetByKey(EndTime).TryDateTimeFromTicks()
            };
        }
    }
}

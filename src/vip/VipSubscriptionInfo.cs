/*
 * Reads VIP subscription rows from table data into immutable models: Deserialize takes the type
 * name, name, description, price and length in hours out of a JsonData row by column header, while
 * Serialize is not supported and always throws.
 */
using System;
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using LitJson;

namespace jalnemex.strategy.vip
{
    public class VipSubscriptionInfoCsvSerializer : ISerializer<VipSubscriptionInfoImmutableModel>
    {
        protected static string VipSubscriptionType = "VipSubscriptionType";
        protected static string Name = "Name";
        protected static string Description = "Description";
        protected static string Price = "Price";
        /// <summary>
        /// The column header includes the unit; its value is stored in TimeInHours as a float.
        /// </summary>
        protected static string Time = "Time(hours)";
        
        private EnumParser _enumParser;

        public VipSubscriptionInfoCsvSerializer()
        {
            _enumParser = new EnumParser();
        }
        
        public void Serialize(VipSubscriptionInfoImmutableModel value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// ID is not set here and keeps its default of 0; the subscription type is resolved from
        /// its name through EnumParser.
        /// </summary>
        public VipSubscriptionInfoImmutableModel Deserialize(JsonData jsonData)
        {
            var vipSubscriptionInfoImmutableModel = new VipSubscriptionInfoImmutableModel
            {
                VipSubscriptionType =
                    _enumParser.GetEnumElementFromName<VipSubscriptionType>(
                        jsonData.GetByKey(VipSubscriptionType).ToString()),
                Name = jsonData.GetByKey(Name).ToString(),
                Description = jsonData.GetByKey(Description).ToString(),
                Price = jsonData.GetByKey(Price).TryInt(),
                TimeInHours = jsonData.GetByKey(Time).TryFloat()
            };

            return vipSubscriptionInfoImmutableModel;
        }
    }
    
    /// <summary>
    /// Lookup row that VipService searches by VipSubscriptionType for price and description.
    /// </summary>
    public class VipSubscriptionInfoImmutableModel : IHaveID
    {
        public VipSubscriptionType VipSubscriptionType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Price { get; set; }
        public float TimeInHours { get; set; }
        public int ID { get; set; }
    }
}

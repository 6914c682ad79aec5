/*
 * Executive entry for one order, holding its tasks, a suggested time, free time slots and the
 * distance to the order. AvailableSlots has no JSON name attribute, so Newtonsoft.Json serializes
 * it as "AvailableSlots".
 */
using Newtonsoft.Json;
using System;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class OrderExecutiveInfo: ExecutiveInfo
    {
        [JsonProperty("tasks")]
        public TaskInfo[] Tasks { get; set; }

        [JsonProperty("suggestedTaskTime")]
        public DateTime? SuggestedTaskTime { get; set; }

        public Timespan[] AvailableSlots { get; set; }

        [JsonProperty("distanceToOrderLocation")]
        public double DistanceToOrderLocation { get; set; }
    }
}

/*
 * One task of an order, with its times, amounts, status, priority, executive, service, address and
 * rating, mostly under camelCase JSON names. ScheduledOnJS is a view over ScheduledOn in
 * milliseconds since the epoch, converted in both directions by the DateTimeExtensions helpers.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Zalvadex.Mobile.Security.Extensions;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class TaskInfo : Identity
    {
        [JsonProperty("createdOn")]
        public DateTime CreatedOn { get; set; }

        [JsonProperty("scheduledOn")]
        public DateTime? ScheduledOn { get; set; }

        /// <summary>
        /// Has no JSON name attribute, so Newtonsoft.Json writes it as "ScheduledOnJS" next to
        /// "scheduledOn". When both are read, whichever appears later sets ScheduledOn.
        /// </summary>
        public long? ScheduledOnJS
        {
            get
            {
                // A null ScheduledOn gives null rather than an epoch number.
                if (!ScheduledOn.HasValue)
                    return null;

                return (long)ScheduledOn.Value.MillisecondsSinceEpoch();
            }
            set
            {
                // A null value clears ScheduledOn, and any other value replaces it.
                ScheduledOn = value.HasValue ? DateTimeExtensions.FromEpoch(value.Value) : (DateTime?)null;
            }
        }

        [JsonProperty("startedOn")]
        public DateTime? StartedOn { get; set; }

        [JsonProperty("endedOn")]
        public DateTime? EndedOn { get; set; }
        
        [JsonProperty("estimate")]
        public long? Estimate { get; set; }

        /// <summary>
        /// OrderCardInfo.FromResponse fills this from each task's service count.
        /// </summary>
        [JsonProperty("serviceAmount")]
        public long? ServiceAmount { get; set; }

        [JsonProperty("executiveAmount")]
        public float? ExecutiveAmount { get; set; }

        [JsonProperty("stuffAmount")]
        public float? StuffAmount { get; set; }

        [JsonProperty("customerAmount")]
        public float? CustomerAmount { get; set; }

        /// <summary>
        /// This namespace's TaskStatus enum, found by name lookup before
        /// System.Threading.Tasks.TaskStatus.
        /// </summary>
        [JsonProperty("status")]
        public TaskStatus Status { get; set; }

        [JsonProperty("priority")]
        public Priority Priority { get; set; }

        [JsonProperty("executive")]
        public ExecutiveInfo Executive { get; set; }

        [JsonProperty("service")]
        public ServiceInfo Service { get; set; }

        [JsonProperty("address")]
        public AddressInfo Address { get; set; }

        [JsonProperty("query")]
        public string Query { get; set; }

        [JsonProperty("orderGuid")]
        public string OrderGuid { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("rating")]
        public RatingInfo Rating { get; set; }

        [JsonProperty("paymentType")]
        public PaymentMethod? PaymentType { get; set; }
    }
}

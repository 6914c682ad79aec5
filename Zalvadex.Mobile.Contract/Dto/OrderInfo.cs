/*
 * Order summary shared by richer order types: timestamps, status, address, comment, source, repeat
 * schedule and written-off balance, each under a camelCase JSON name.
 */
using Newtonsoft.Json;
using System;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class OrderInfo : Identity
    {
        [JsonProperty("createdOn")]
        public DateTime? CreatedOn { get; set; }

        [JsonProperty("closedOn")]
        public DateTime? ClosedOn { get; set; }

        [JsonProperty("desiredStartTime")]
        public DateTime? DesiredStartTime { get; set; }

        [JsonProperty("desiredEndTime")]
        public DateTime? DesiredEndTime { get; set; }

        [JsonProperty("status")]
        public OrderStatus Status { get; set; }

        [JsonProperty("address")]
        public AddressInfo Address { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("source")]
        public SourceType Source { get; set; }

        /// <summary>
        /// Nullable, so an order can have no repeat setting at all, which is not the same as
        /// RepeateEvery.Once.
        /// </summary>
        [JsonProperty("repeateEvery")]
        public RepeateEvery? RepeateEvery { get; set; }

        /// <summary>
        /// OrderCardInfo.FromResponse copies this value straight from the response.
        /// </summary>
        [JsonProperty("writtenOffCustomerBalance")]
        public decimal? WrittenOffCustomerBalance { get; set; }
    }
}

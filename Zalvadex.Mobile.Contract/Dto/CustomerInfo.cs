using System;
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Dto
{
    /// <summary>
    /// Person data plus order statistics. Both statistics are null when unknown.
    /// </summary>
    public class CustomerInfo : PersonInfo
    {
        /// <summary>
        /// Количество заказов, заказчика, создаваемых сотрудниками нашей компании
        /// </summary>
        [JsonProperty("totalOrders")]
        public int? TotalOrders { get; set; }

        /// <summary>
        /// Дата последнего заказа, нашей компании, у заказчика
        /// </summary>
        [JsonProperty("lastOrderOn")]
        public DateTime? LastOrderOn { get; set; }
    }
}

/*
 * Request for free time slots, made of a Unix-millisecond interval, an address, service ids and an
 * order id.
 */
using System.Collections.Generic;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class OrdersSlotsBindingModel
    {
        public long StartTimeIntervalUnixMs { get; set; }

        public long EndTimeIntervalUnixMs { get; set; }

        public string OrderAddress { get; set; }

        /// <summary>
        /// Defaults to 1 when the binder leaves it unset.
        /// </summary>
        public int ExecutivesCount { get; set; } = 1;

        public IEnumerable<string> ServicesIds { get; set; }

        public string OrderId { get; set; }
    }
}

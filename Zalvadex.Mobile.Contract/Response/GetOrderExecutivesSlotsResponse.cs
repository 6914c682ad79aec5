/*
 * Reply listing start slots for an order. Each slot gives a start time in Unix milliseconds,
 * stored as a long, and the executives offered for that slot. Each executive has a guid, a double
 * ScheduledOnUnixMs, an avatar, names, and service guids with counts. Only Slots has a DataMember
 * name; the nested types use their property names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Response
{
    /// <summary>
    /// Ответ на запрос доступных периодов
    /// </summary>
    [DataContract(Name = "response")]
    public class GetOrderExecutivesSlotsResponse : Response<GetOrderExecutivesSlotsResult>
    {
    }

    public class GetOrderExecutivesSlotsResult : Result
    {
        [DataMember(Name = "slots")]
        public IEnumerable<OrderExecutivesSlotsResult> Slots { get; set; }
    }

    public class OrderExecutivesSlotsResult
    {
        public long OrdersStartTimeUnixMs { get; set; }
        public IEnumerable<OrdersExecutiveResult> Executives { get; set; }
    }

    public class OrdersExecutiveResult
    {
        public string Guid { get; set; }
        public double ScheduledOnUnixMs { get; set; }
        public string Avatar { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public IEnumerable<OrdersServiceResult> Services { get; set; }
    }

    public class OrdersServiceResult
    {
        public string Guid { get; set; }
        public int Count { get; set; }
    }
}

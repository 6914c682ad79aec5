/*
 * Detailed order reply, a plain class rather than a Response envelope. It holds customer and
 * contact data, an address, a price and an optional factual payment. It also holds a start time
 * and duration as long milliseconds, and SubOrder groups that each pair requested services with
 * one executor. Unlike OrderModelDto, the price is a double instead of a decimal and times are
 * long instead of double.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Contract.Behavior;
using System;
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Response
{
    /// <summary>
    /// Декомпозиция заказа
    /// </summary>
    public class GetOrderResponse
    {
        #region Properties
        [DataMember(Name = "guid")]
        public string Guid { get; set; }

        [DataMember(Name = "customerGuid")]
        public string CustomerGuid { get; set; }

        /// <summary>
        /// Коментарий заказчика для заказа
        /// </summary>
        [DataMember(Name = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Milliseconds since the Unix epoch, stored as a long. Copying it to or from
        /// OrderModelDto's double StartTimeUnixMs needs a cast.
        /// </summary>
        [DataMember(Name = "startTimeUnixMs")]
        public long StartTimeUnixMs { get; set; }

        /// <summary>
        /// A raw int rather than the OrderStatus enum that OrderModelDto and FullOrderCardInfo use.
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }

        [DataMember(Name = "source")]
        public SourceType Source { get; set; }

        [DataMember(Name = "orderAddress")]
        public AddressInfo OrderAddress { get; set; }

        [DataMember(Name = "contactPersonFName")]
        public string ContactPersonFName { get; set; }

        [DataMember(Name = "contactPersonLName")]
        public string ContactPersonLName { get; set; }

        [DataMember(Name = "contactPersonPhone")]
        public string ContactPersonPhone { get; set; }

        [DataMember(Name = "paymentPrice")]
        public double PaymentPrice { get; set; }

        /// <summary>
        /// Nullable, unlike PaymentPrice, so a missing value can be told apart from zero.
        /// </summary>
        [DataMember(Name = "factPayment")]
        public double? FactPayment { get; set; }

        /// <summary>
        /// Length of the order in milliseconds; 3600000 is one hour.
        /// </summary>
        [DataMember(Name = "orderDurationMs")]
        public long OrderDurationMs { get; set; }
        [DataMember(Name = "suborders")]
        public List<SubOrder> SubOrders { get; set; }

        [DataMember(Name = "internalId")]
        public string InternalId { get; set; }

        /// <summary>
        /// сумма списанная с бонусного счета заказчика, в валюте заказа
        /// </summary>
        public decimal WrittenOffCustomerBalance { get; set; }
        /// <summary>
        /// This property and the ones that follow it carry no DataMember name, unlike those above.
        /// </summary>
        public int ExecutorCount { get; set; }
        public RepeateEvery Periodicity { get; set; }
        public Promocode Promocode { get; set; }
        #endregion
    }

    /// <summary>
    /// Pairs a sequence of requested tasks with one executor. Tasks is an IEnumerable, so callers
    /// must allow for a null or deferred sequence.
    /// </summary>
    public class SubOrder
    {
        public IEnumerable<GetTasksResult> Tasks { get; set; }
        public GetExecutorResult Executor { get; set; }
    }

    public class GetTasksResult
    {
        public GetServiceResult Service { get; set; }
    }

    public class GetServiceResult
    {
        public String ServiceId { get; set; }
        public Int32 Count { get; set; }
    }

    public class GetExecutorResult
    {
        public String ExecutorId { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        /// <summary>
        /// A plain string here, not an AddressInfo.
        /// </summary>
        public String Address { get; set; }
    }
}

/*
 * Extends the order summary with customer, tasks, payment and promocode details, and builds itself
 * from a GetOrderResponse. FromResponse copies flat fields and turns Unix-millisecond times into
 * DateTime values. It also flattens every suborder's task list into one array, tagging each task
 * with that suborder's executor. The end time is set after construction because it is derived from
 * the start time.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvadex.Mobile.Contract.Response;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class OrderCardInfo: OrderInfo
    {
        [JsonProperty("customer")]
        public CustomerInfo Customer { get; set; }

        [JsonProperty("tasks")]
        public TaskInfo[] Tasks { get; set; }

        [JsonProperty("internalId")]
        public string InternalId { get; set; }

        public decimal PaymentPrice { get; set; }

        [JsonProperty("promocode")]
        public Promocode Promocode { get; set; }

        public int ExecutorCount { get; set; }
        
        /// <summary>
        /// Reads only its argument and never the instance it is called on, returning a new object,
        /// or null for a null response.
        /// </summary>
        public OrderCardInfo FromResponse(GetOrderResponse response)
        {
            if (response == null)
            {
                return null;
            }

            // The start counts from the Unix epoch with unspecified DateTime kind, so
            // StartTimeUnixMs 3600000 gives 1970-01-01 01:00. PaymentPrice takes FactPayment and
            // falls back to PaymentPrice when FactPayment is null. Missing SubOrders give an empty
            // Tasks array.
            var model = new OrderCardInfo
            {
                Guid = response.Guid,
                DesiredStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(response.StartTimeUnixMs),
                Address = response.OrderAddress,
                PaymentPrice = (decimal)(response.FactPayment ?? response.PaymentPrice),
                Source = response.Source,
                InternalId = response.InternalId,
                WrittenOffCustomerBalance = response.WrittenOffCustomerBalance,
                Status = (OrderStatus)response.Status,
                Promocode = response.Promocode,
                RepeateEvery = response.Periodicity,
                ExecutorCount = response.ExecutorCount,

                Customer = new CustomerInfo
                {
                    FirstName = response.ContactPersonFName,
                    LastName = response.ContactPersonLName,
                    Phone = response.ContactPersonPhone,
                    Guid = response.CustomerGuid
                },

                Tasks = (response.SubOrders ?? new List<SubOrder>())
                    .Aggregate(new List<TaskInfo>(), (result, suborder) =>
                    {
                        // Every task of this suborder shares its executor, and a null Executor
                        // still yields an ExecutiveInfo with null names and guid.
                        result.AddRange(suborder.Tasks.Select(t => new TaskInfo
                        {
                            ServiceAmount = t.Service.Count,
                            Executive = new ExecutiveInfo
                            {
                                FirstName = suborder.Executor?.FirstName,
                                LastName = suborder.Executor?.LastName,
                                Guid = suborder.Executor?.ExecutorId
                            },
                            Service = new ServiceInfo
                            {
                                Guid = t.Service.ServiceId
                            }
                        }));
                        return result;
                    })
                    .ToArray(),
            };
            // With a start of 01:00 and OrderDurationMs 5400000, the end is 02:30. The ?. never
            // short-circuits here because the start always has a value.
            model.DesiredEndTime = model.DesiredStartTime?.AddMilliseconds(response.OrderDurationMs);
            return model;
        }
    }
}

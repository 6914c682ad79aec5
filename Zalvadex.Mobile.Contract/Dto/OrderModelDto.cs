/*
 * Order as received from the server, split into SubOrders entries that each group tasks with a
 * task status and one executor. Times are double milliseconds since the Unix epoch, and each task
 * carries its own ScheduledOnUnixMs. No serialization attributes are present, so property names
 * map by default. GetOrderResponse describes a similar order, but with long times and a double
 * price.
 */
using System;
using System.Collections.Generic;
using Zalvadex.Mobile.Contract.Response;

namespace Zalvadex.Mobile.Contract.Dto
{
    /// <summary>
    /// Объект заказа, как пришел с сервера в запросе на заказы
    /// </summary>
    public class OrderModelDto
    {
        public string Guid { get; set; }

        public string CustomerGuid { get; set; }

        /// <summary>
        /// Коментарий заказчика для заказа
        /// </summary>
        public string Comment { get; set; }

        public Promocode Promocode { get; set; }

        public double StartTimeUnixMs { get; set; }

        public OrderStatus Status { get; set; }

        public RepeateEvery Periodicity { get; set; }

        public SourceType Source { get; set; }

        public AddressInfo OrderAddress { get; set; }

        public string ContactPersonFName { get; set; }

        public string ContactPersonLName { get; set; }

        public string ContactPersonPhone { get; set; }

        public decimal PaymentPrice { get; set; }

        /// <summary>
        /// Length of the order in milliseconds; 5400000 is 90 minutes.
        /// </summary>
        public double OrderDurationMs { get; set; }

        public List<SubOrders> SubOrders { get; set; }

        public int ExecutorCount { get; set; }

        /// <summary>
        /// сумма списанная с бонусного счета заказчика, в валюте заказа
        /// </summary>
        public decimal WrittenOffCustomerBalance { get; set; }
    }

    /// <summary>
    /// Despite its plural name, each instance is a single group: a list of tasks, their shared
    /// status and one executor.
    /// </summary>
    public class SubOrders
    {
        public List<OrdersTask> Tasks { get; set; }

        public TaskStatus StatusOfTasks { get; set; }

        public TasksExecutor Executor { get; set; }
    }

    public class OrdersTask
    {
        public double ScheduledOnUnixMs { get; set; }

        public Service Service { get; set; }
    }

    /// <summary>
    /// Sealed wrappers that each hold only an id string.
    /// </summary>
    public sealed class TasksExecutor
    {
        public string ExecutorId { get; set; }
    }

    public sealed class Service
    {
        public string ServiceId { get; set; }
    }
}

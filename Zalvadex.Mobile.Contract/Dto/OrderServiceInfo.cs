/*
 * Two contract types without JSON name attributes, so Newtonsoft.Json uses their C# property
 * names. One is a service with its candidate executives, and the other is an order's task record
 * with times, amounts, payment and rating.
 */
using System;
using System.Threading.Tasks;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class OrderServiceInfo : ServiceInfo
    {
        public OrderExecutiveInfo[] Executives { get; set; }
    }

    public class OrderTaskInfo:Identity
    {
        public DateTime? CreatedOn { get; set; }

        public DateTime? ScheduledOn { get; set; }

        public DateTime? StartedOn { get; set; }

        public DateTime? EndedOn { get; set; }

        public long? Estimate { get; set; }

        /// <summary>
        /// Resolves to this namespace's TaskStatus enum, not System.Threading.Tasks.TaskStatus,
        /// because the enclosing namespace is searched before the file's using directives.
        /// </summary>
        public TaskStatus Status { get; set; }

        public Priority Priority { get; set; }

        public ExecutiveInfo Executive { get; set; }

        public RatingInfo Rating { get; set; }

        public string Comment { get; set; }

        public float? ExecutiveAmount { get; set; }

        public float? StuffAmount { get; set; }

        public float? CustomerAmount { get; set; }

        public PaymentMethod? PaymentType { get; set; }

        public bool IssueExecuted { get; set; }

        public int ServiceAmount { get; set; }

        public int OrderId { get; set; }

        public int? ServiceId { get; set; }

        public ServiceInfo Service { get; set; }

        public AddressInfo Address { get; set; }

        public bool IsFavoritExecutive { get; set; }

        /// <summary>
        /// These epoch-style values sit beside the DateTime fields above, and nothing in this class
        /// keeps the two forms in step.
        /// </summary>
        public long? CreatedOnJS { get; set; }

        public long? ScheduledOnJS { get; set; }

        public long? StartedOnJS { get; set; }

        public long? EndedOnJS { get; set; }
    }
}

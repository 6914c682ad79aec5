/*
 * Full order card, listed by GetOrderCardsResult, that extends Identity. Several times appear
 * twice, as a DateTime and as a long suffixed JS. Each is a plain auto-property, so setting one
 * leaves its partner unchanged. CreatedOn and CreatedOnJS are required, while the other time pairs
 * are nullable.
 */
using System;
using Zalvadex.Mobile.Contract.Response;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class FullOrderCardInfo : Identity
    {
        public string Query { get; set; }

        public DateTime? DesiredStartTime { get; set; }

        public DateTime? DesiredEndTime { get; set; }

        public string InternalId { get; set; }

        public OrderStatus Status { get; set; }

        public SourceType Source { get; set; }

        public AddressInfo Address { get; set; }

        public CustomerInfo Customer { get; set; }

        public EmployeeInfo Employee { get; set; }

        public OrderTaskInfo[] Tasks { get; set; }

        public string CampaignGuid { get; set; }

        public string ComplaintId { get; set; }

        public RepeateEvery? RepeateEvery { get; set; }

        public string Comment { get; set; }

        public string FamilyId { get; set; }

        public DateTime? PostponedTo { get; set; }

        public string ReasonToPostpone { get; set; }

        public DateTime CreatedOn { get; set; }

        public decimal? WrittenOffCustomerBalance { get; set; }

        /// <summary>
        /// MultitaskOrderInfo computes its JS values from the DateTime, but here they are stored
        /// separately.
        /// </summary>
        public long CreatedOnJS { get; set; }

        public long? DesiredStartTimeJS { get; set; }

        public long? DesiredEndTimeJS { get; set; }

        public long? PostponedToJs { get; set; }
    }
}

using System.Collections.Generic;
using Zalvadex.Mobile.Security.Extensions;

namespace Zalvadex.Mobile.Contract.Dto
{
    /// <summary>
    /// информация о заказе
    /// </summary>
    public class MultitaskOrderInfo : OrderInfo
    {
        /// <summary>
        /// задачи входящие в заказ
        /// </summary>
        public List<TaskInfo> Tasks { get; set; }

        public string InternalId { get; set; }

        public string ComplaintId { get; set; }

        public string FamilyId { get; set; }

        /// <summary>
        /// пользователь для которого создается заказ
        /// </summary>
        public ProfileInfo Customer { get; set; }
        /// <summary>
        /// guid используемого промокода
        /// </summary>
        public string Promocode { get; set; }
        /// <summary>
        /// сумма списанная с бонусного счета заказчика, в валюте заказа
        /// </summary>
        public decimal WrittenOffCustomerBalance { get; set; }

        /// <summary>
        /// Wraps DesiredStartTime. Null passes through both ways, and any fractional milliseconds
        /// are truncated by the cast to long.
        /// </summary>
        public long? DesiredStartTimeJS
        {
            get
            {
                return (long?)DesiredStartTime?.MillisecondsSinceEpoch();
            }
            set
            {
                // The long is widened to double for FromEpoch. For example, 0 maps to the Unix
                // epoch.
                DesiredStartTime = ((double?)value)?.FromEpoch();
            }
        }

        /// <summary>
        /// Same mapping as DesiredStartTimeJS, applied to DesiredEndTime.
        /// </summary>
        public long? DesiredEndTimeJS
        {
            get
            {
                return (long?)DesiredEndTime?.MillisecondsSinceEpoch();
            }
            set
            {
                DesiredEndTime = ((double?)value)?.FromEpoch();
            }
        }
    }
}

/*
 * Byte-backed order lifecycle with sequential values from Draft 0 to Archived 7.
 */
using System;

namespace Zalvadex.Mobile.Contract.Dto
{
    [Flags]
    public enum OrderStatus : byte
    {
        Draft,
        Pending,
        Dequeued,
        Scheduled,
        Inprogress,
        Completed,
        Cancelled,
        Archived
    }
}

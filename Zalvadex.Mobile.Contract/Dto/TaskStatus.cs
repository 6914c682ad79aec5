/*
 * Byte-backed task lifecycle from Draft 0 to Closed 8, plus Undefined at 255, the byte maximum.
 */
using System.Threading.Tasks;

namespace Zalvadex.Mobile.Contract.Dto
{
    public enum TaskStatus : byte
    {
        Draft,
        Scheduled,
        Rejected,
        Accepted,
        Inprogress,
        Completed,
        Paid,
        Cancelled,
        Closed,
        Undefined = 255
    }
}

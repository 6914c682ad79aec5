/*
 * Byte-backed task priority in which Low is zero and therefore the default.
 */
namespace Zalvadex.Mobile.Contract.Dto
{
    public enum Priority : byte
    {
        Low,
        Normal,
        High
    }
}

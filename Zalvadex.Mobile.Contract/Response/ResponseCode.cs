/*
 * Byte-backed result code in which Successful is zero and therefore the default.
 */
namespace Zalvadex.Mobile.Contract.Response
{
    public enum ResponseCode : byte
    {
        Successful = 0,
        Failed = 1
    }
}

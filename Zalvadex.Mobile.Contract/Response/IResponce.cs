/*
 * Contract for responses that report a result code and an error message.
 */
namespace Zalvadex.Mobile.Contract.Response
{
    public interface IResponce
    {
        ResponseCode Code { get; set; }

        string ErrorMessage { get; set; }
    }
}

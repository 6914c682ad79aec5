/*
 * Reply carrying a single executive Identity under the JSON key "executive", inside the generic
 * envelope with a status and an error message.
 */
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    public class GetAnyFavoriteExecutiveResponse : Response<GetAnyFavoriteExecutiveResult>
    {
        public GetAnyFavoriteExecutiveResponse()
        {
        }

    }

    public class GetAnyFavoriteExecutiveResult : Result
    {
        [JsonProperty("executive")]
        public Identity Executive { get; set; }
    }
}

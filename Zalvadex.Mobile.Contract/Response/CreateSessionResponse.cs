/*
 * Session creation reply. Its result holds a user Identity under "userId" and a string under
 * "pkey", with both key names given only for Json.NET.
 */
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    public class CreateSessionResponse : Response<CreateSessionResponseResult>
    {
        public CreateSessionResponse()
        {
        }
    }

    public class CreateSessionResponseResult : Result
    {
        [JsonProperty("userId")]
        public Identity UserId { get; set; }

        [JsonProperty("pkey")]
        public string PKey { get; set; }
    }
}

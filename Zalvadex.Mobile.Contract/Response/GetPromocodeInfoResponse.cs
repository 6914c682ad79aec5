/*
 * Promocode info reply. Its result wraps a PromocodeInfo under "promocode", named for both
 * DataContract and Json.NET serialization, inside the standard status-and-error envelope.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    /// <summary>
    /// Ответ на запрос информации о промокоде
    /// </summary>
    [DataContract(Name = "response")]
    public class GetPromocodeInfoResponse : Response<GetPromocodeInfoResult>
    {
        
    }

    public class GetPromocodeInfoResult : Result
    {
        [DataMember(Name = "promocode")]
        [JsonProperty("promocode")]
        public PromocodeInfo Promocode { get; set; }
    }
}

/*
 * Order creation reply whose result exposes an Identity under the JSON key "order". The key name
 * is given only for Json.NET.
 */
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    public class CreateOrderResponse : Response<CreateOrderResult>
    {
        public CreateOrderResponse()
        {
        }
    }

    public class CreateOrderResult : Result
    {
        [JsonProperty("order")]
        public Identity Order { get; set; }
    }
}

/*
 * Order update reply whose result returns an Identity under the JSON key "order", mirroring
 * CreateOrderResponse.
 */
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    public class UpdateOrderResponse : Response<UpdateOrderResult>
    {
        public UpdateOrderResponse()
        {
        }
    }

    public class UpdateOrderResult : Result
    {
        [JsonProperty("order")]
        public Identity Order { get; set; }
    }
}

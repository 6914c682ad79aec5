/*
 * Single order card reply. The result's Order property is singular, but both serializers write and
 * read it under the key "orders", so clients must use that key.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    /// <summary>
    /// Ответ на запрос заказа
    /// </summary>
    [DataContract(Name = "response")]
    public class GetOrderCardResponse : Response<GetOrderCardResult>
    {

    }

    public class GetOrderCardResult : Result
    {
        [JsonProperty("orders")]
        [DataMember(Name = "orders")]
        public OrderCardInfo Order { get; set; }
    }
}

/*
 * Customer card reply. Its result carries a CustomerCardInfo, with addresses and bonus balance,
 * under "customer" for both DataContract and Json.NET serialization.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    /// <summary>
    /// Ответ на запрос карточки заказчика
    /// </summary>
    [DataContract(Name = "response")]
    public class GetCustomerCardResponse : Response<GetCustomerCardResult>
    {
        
    }

    public class GetCustomerCardResult : Result
    {
        [DataMember(Name = "customer")]
        [JsonProperty("customer")]
        public CustomerCardInfo Customer { get; set; }
    }
}

/*
 * Customer card update reply. Its result returns an Identity under "customer" for both
 * serializers, inside the envelope with a status code and an error message.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    /// <summary>
    /// Ответ на запрос обновления карточки заказчика
    /// </summary>
    [DataContract(Name = "response")]
    public class UpdateCustomerCardResponse : Response<UpdateCustomerCardResult>
    {
        
    }

    public class UpdateCustomerCardResult : Result
    {
        [DataMember(Name = "customer")]
        [JsonProperty("customer")]
        public Identity Customer { get; set; }
    }
}

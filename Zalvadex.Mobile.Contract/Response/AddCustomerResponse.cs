/*
 * Customer creation reply, wrapped in the Response envelope. Its result returns an Identity under
 * the key "customer", named for both DataContractSerializer and Json.NET.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    /// <summary>
    /// Ответ на запрос создания заказчика
    /// </summary>
    [DataContract(Name = "response")]
    public class AddCustomerResponse : Response<AddCustomerResult>
    {
        
    }

    public class AddCustomerResult : Result
    {
        [DataMember(Name = "customer")]
        [JsonProperty("customer")]
        public Identity Customer { get; set; }
    }
}

/*
 * Account activation reply whose result carries ApiAccessInfo under "account". That key name is
 * given for both DataContract and Json.NET serialization.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    [DataContract(Name = "response")]
    public class ActivateAccountResponse : Response<ActivateAccountResult>
    {
        
    }

    public class ActivateAccountResult : Result
    {
        [DataMember(Name = "account")]
        [JsonProperty("account")]
        public ApiAccessInfo Account { get; set; } 
    }
}

/*
 * Service category reply whose result holds a parent guid and an array of ServiceTree nodes. The
 * C# property is named Categories, but its DataMember name is "services", and no JsonProperty
 * names are given.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    /// <summary>
    /// Ответ на запрос категорий услуг
    /// </summary>
    [DataContract(Name = "response")]
    public class GetServiceTreeResponse : Response<GetServiceTreeResult>
    {
        public GetServiceTreeResponse() { }
    }

    public class GetServiceTreeResult : Result
    {
        [DataMember(Name = "parentGuid")]
        public string ParentGuid { get; set; }

        [DataMember(Name = "services")]
        public ServiceTree[] Categories { get; set; }
    }
}

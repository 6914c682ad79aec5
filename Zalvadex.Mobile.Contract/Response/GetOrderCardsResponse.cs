/*
 * Order card list reply whose result carries an optional totalCount and a list of
 * FullOrderCardInfo under "orders". DataMemberAttribute is the same attribute as DataMember,
 * written out in full.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    [DataContract(Name = "response")]
    public class GetOrderCardsResponse : Response<GetOrderCardsResult>
    {

    }

    public class GetOrderCardsResult : Result
    {
        [JsonProperty("totalCount")]
        [DataMemberAttribute(Name = "totalCount")]
        public int? TotalCount { get; set; }

        [JsonProperty("orders")]
        [DataMemberAttribute(Name = "orders")]
        public List<FullOrderCardInfo> Orders { get; set; }
    }
}

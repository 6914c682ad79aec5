/*
 * Favorite executives reply whose result lists FavoriteExecutive entries under "executives". The
 * list has both DataMember and JsonProperty names. Each entry is an Identity with first and last
 * name, avatar and a list of Timespan slots, and these carry camelCase names for Json.NET only.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Contract.Response
{
    [DataContract(Name = "response")]
    public class GetFavoriteExecutivesResponse : Response<GetFavoriteExecutivesResult>
    {
        public GetFavoriteExecutivesResponse()
        {
        }

    }

    public class GetFavoriteExecutivesResult : Result
    {
        [DataMember(Name = "executives")]
        [JsonProperty("executives")]
        public List<FavoriteExecutive> Executives { get; set; }
    }

    public class FavoriteExecutive : Identity
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
        [JsonProperty("avatar")]
        public string Avatar { get; set; }
        [JsonProperty("availableTimeSlots")]
        public List<Timespan> AvailableTimeSlots { get; set; }
    }
}

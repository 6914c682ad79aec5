/*
 * Country with a nullable id and a name, serialized under the JSON keys "id" and "name".
 */
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class CountryInfo
    {
        [JsonProperty("id")]
        public int? Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}

/*
 * One phone number of a person, with a flag marking the primary one.
 */
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class PhoneInfo : Identity
    {
        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("primary")]
        public bool Primary { get; set; }
    }
}

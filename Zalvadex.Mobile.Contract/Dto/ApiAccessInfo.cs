/*
 * Identity record that also carries a private key string, serialized as "privateKey".
 */
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class ApiAccessInfo : Identity
    {
        [JsonProperty("privateKey")]
        public string PrivateKey { get; set; }
    }
}

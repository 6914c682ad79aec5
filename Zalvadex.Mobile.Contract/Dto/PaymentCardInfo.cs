/*
 * Saved payment card with its last four digits and a default flag.
 */
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class PaymentCardInfo: Identity
    {
        [JsonProperty("Last4")]
        public short Last4 { get; set; }

        /// <summary>
        /// Serialized under "Default", not under the property name.
        /// </summary>
        [JsonProperty("Default")]
        public bool IsDefault { get; set; }
    }
}

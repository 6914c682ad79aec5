/*
 * Person details shared by profile-style types: avatar, names, email, phone, address and phone
 * list, all under camelCase JSON names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class PersonInfo : Identity
    {
        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// A single phone string kept apart from the Phones list below, and nothing in this class
        /// keeps the two consistent.
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("address")]
        public AddressInfo Address { get; set; }

        [JsonProperty("phones")]
        public List<PhoneInfo> Phones { get; set; }
    }
}

/*
 * Base contract type that gives most records an integer id and a string guid, serialized as "id"
 * and "guid".
 */
using Newtonsoft.Json;
using System;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class Identity
    {
        public Identity()
        {
            
        }

        /// <summary>
        /// Copies only Id and Guid, and a null argument throws NullReferenceException.
        /// </summary>
        public Identity(Identity identity)
        {
            this.Id = identity.Id;
            this.Guid = identity.Guid;
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("guid")]
        public string Guid { get; set; }
    }
}

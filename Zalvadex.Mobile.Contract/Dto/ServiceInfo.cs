/*
 * Service catalogue entry with a parent link, description, rate and minimum time, icon,
 * countability and unit, each under a camelCase JSON name.
 */
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class ServiceInfo:Identity
    {
        public ServiceInfo()
        {
                
        }

        /// <summary>
        /// Copies the Identity fields plus ParentId, Description, ExecutiveCount, HasChildren,
        /// HasTags and Alias. HourlyRate, MinTime, Icon, Countable and Unit stay at their defaults
        /// in the copy. A null argument throws NullReferenceException in the base constructor.
        /// </summary>
        public ServiceInfo(ServiceInfo serviceInfo) : base(serviceInfo)
        {
            this.ParentId = serviceInfo.ParentId;
            this.Description = serviceInfo.Description;
            this.ExecutiveCount = serviceInfo.ExecutiveCount;
            this.HasChildren = serviceInfo.HasChildren;
            this.HasTags = serviceInfo.HasTags;
            this.Alias = serviceInfo.Alias;
        }

        [JsonProperty("parentId")]
        public int? ParentId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Held as a string, not as a number.
        /// </summary>
        [JsonProperty("executiveCount")]
        public string ExecutiveCount { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("hasChildren")]
        public bool HasChildren { get; set; }

        [JsonProperty("hasTags")]
        public bool HasTags { get; set; }

        [JsonProperty("hourlyRate")]
        public decimal HourlyRate { get; set; }

        [JsonProperty("minTime")]
        public decimal MinTime { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("countable")]
        public bool Countable { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }
    }
}

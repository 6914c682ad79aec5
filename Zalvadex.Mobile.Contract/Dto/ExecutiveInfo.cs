using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Dto
{
    /// <summary>
    /// Executive profile with rating, rate and availability status.
    /// </summary>
    public class ExecutiveInfo : PersonInfo
    {
        /// <summary>
        /// количество отзывов
        /// </summary>
        [JsonProperty("voteCount")]
        public int VoteCount { get; set; }
        
        /// <summary>
        /// средний рэйтинг
        /// </summary>
        [JsonProperty("avgRating")]
        public float AvgRating { get; set; }
        
        /// <summary>
        /// рубли в час
        /// </summary>
        [JsonProperty("hourlyRate")]
        public float HourlyRate { get; set; }
        
        /// <summary>
        /// статус исполнителя Free / Busy / WaitingForActivation
        /// </summary>
        [JsonProperty("status")] 
        public ExecutiveStatus Status { get; set; }
    }
}

/*
 * Rating given on a task, made of a comment, a score and an evaluation time.
 */
using System;

namespace Zalvadex.Mobile.Contract.Dto
{
    /// <summary>
    /// Scores run from 1 to 5, so a default value of 0 matches no named level.
    /// </summary>
    public enum RankingLevel : byte
    {
        Bad = 1,
        Poor = 2,
        Average = 3,
        Good = 4,
        Excellent = 5
    }

    public class RatingInfo:Identity
    {
        public string Comments { get; set; }

        public RankingLevel Value { get; set; }

        public DateTime EvaluatedOn { get; set; }
    }
}

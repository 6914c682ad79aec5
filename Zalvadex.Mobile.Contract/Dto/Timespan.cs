/*
 * Time slot with DateTime bounds and separate epoch-style copies that are not derived here.
 */
using System;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class Timespan
    {
        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public long StartJS { get; set; }

        public long EndJS { get; set; }
    }
}

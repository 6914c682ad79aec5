using System;

namespace Zalvadex.Mobile.Security.Extensions
{
    public static class DateTimeExtensions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static TimeSpan SinceEpoch(this DateTime self)
        {
            return self.ToUniversalTime() - Epoch;
        }

        public static double MillisecondsSinceEpoch(this DateTime self)
        {
            return self.SinceEpoch().TotalMilliseconds;
        }

        public static DateTime FromEpoch(this double milliseconds)
        {
            return Epoch.AddMilliseconds(milliseconds);
        }
    }
}

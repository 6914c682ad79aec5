using System;

using Zalvadex.Mobile.Security.Extensions;

namespace Zalvadex.Mobile.Security.Hawk
{
    /// <summary>
    /// Hawk authentication params.
    /// Default authentication type is GET
    /// </summary>
    public class HawkAuthenticationParams
    {
        public HawkAuthenticationParams()
        {
            Method = "GET";
            var now = DateTime.UtcNow;

            // Timestamp is taken once at construction, so a reused instance keeps signing with its
            // creation time; set Timestamp again before each request.
            Timestamp = now.SinceEpoch();
        }

        /// <summary>
        /// Http Verb. GET, POST, PUT, DELETE
        /// </summary>
        public string Method { get; set; }

        /// <summary>
        /// Optional property.
        /// Host name included in the Hawk signature
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Request Uri
        /// </summary>
        public Uri Resource { get; set; }

        /// <summary>
        /// This property defines Hawk Signature timestamp
        /// </summary>
        public TimeSpan Timestamp { get; set; }

        public override string ToString()
        {
            // Each part ends at a newline, including the two empty trailing fields. A trailing
            // slash is trimmed from the path, so "/a/" and "/a" sign the same text. Resource must
            // be set or this throws.
            return string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                (long)Timestamp.TotalSeconds,
                Method,
                Resource.PathAndQuery.TrimEnd('/'),
                Host,
                string.Empty,
                string.Empty);
        }
    }
}

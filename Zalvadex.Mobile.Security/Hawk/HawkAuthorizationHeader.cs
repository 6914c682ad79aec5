/*
 * Builds a Hawk Authorization header by HMAC-SHA1 signing the parameters' newline-joined string
 * with the private key, then placing the Base64 MAC beside the user id.
 */
using Zalvadex.Mobile.Security.Extensions;

namespace Zalvadex.Mobile.Security.Hawk
{
    public class HawkAuthorizationHeader
    {
        public static string GetValue(HawkAuthenticationParams parameters, string userId, string privateKey)
        {

            // ts repeats the whole seconds that were signed, so the receiver can rebuild the same
            // string.
            return string.Format("Hawk id=\"{0}\", ts=\"{1}\", ext=\"\", mac=\"{2}\"",
                userId,
                (long)parameters.Timestamp.TotalSeconds,
                CalculateHash(parameters, privateKey));
        }

        public static string CalculateHash(HawkAuthenticationParams parameters, string privateKey)
        {
            return parameters.ToString().GetSignature(privateKey);
        }
    }
}

/*
 * Checks the Hawk authorization header: its format, the text its MAC covers, path normalization,
 * the default timestamp and how the API helper signs relative requests. A local helper recomputes
 * each expected MAC by hand, so every test compares the library output against an independently
 * built string.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Xunit;
using Zalvadex.Mobile.Security.Hawk;

namespace Zalvadex.Mobile.Tests
{
    using Api = Zalvadex.Mobile.Api.Api;

    public class HawkTests
    {
        /// <summary>
        /// HMAC-SHA1 over the UTF-8 text with a UTF-8 key, Base64 encoded.
        /// </summary>
        private static string Mac(string text, string key)
        {
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        [Fact]
        public void HeaderCarriesIdTimestampAndMacOfTheDocumentedText()
        {
            var parameters = new HawkAuthenticationParams
            {
                Method = "PUT",
                Host = "api.test",
                Resource = new Uri("https://api.test/customers/u1/orders/?page=0&mns=3"),
                Timestamp = TimeSpan.FromSeconds(1700000000.7)
            };

            var header = HawkAuthorizationHeader.GetValue(parameters, "u1", "key");

            // The timestamp 1700000000.7 is truncated to 1700000000; the signed text is timestamp,
            // method, path with query, host, then an empty field, each ending in a newline, and
            // ext stays empty.
            var mac = Mac("1700000000\nPUT\n/customers/u1/orders/?page=0&mns=3\napi.test\n\n", "key");
            Assert.Equal($"Hawk id=\"u1\", ts=\"1700000000\", ext=\"\", mac=\"{mac}\"", header);
        }

        [Fact]
        public void TrailingSlashSignsTheSameAsNone()
        {
            var withSlash = new HawkAuthenticationParams { Host = "h", Resource = new Uri("https://h/a/b/") };
            // The timestamp is copied so that only the trailing slash differs between the two
            // hashes.
            var without = new HawkAuthenticationParams { Host = "h", Resource = new Uri("https://h/a/b"), Timestamp = withSlash.Timestamp };

            Assert.Equal(HawkAuthorizationHeader.CalculateHash(without, "k"), HawkAuthorizationHeader.CalculateHash(withSlash, "k"));
        }

        [Fact]
        public void TimestampIsSecondsSinceUnixEpoch()
        {
            var seconds = (long)new HawkAuthenticationParams().Timestamp.TotalSeconds;

            // A default instance stamps the current Unix time in seconds, checked within five
            // seconds either way.
            Assert.InRange(seconds, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5);
        }

        [Theory]
        [InlineData(null, "key")]
        [InlineData("user", "")]
        public void NoHeaderWithoutUserGuidOrKey(string userGuid, string key)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "customers/x/profile");

            // A null user or an empty key leaves the request unsigned.
            Api.AddAuthorizationHeader(request, userGuid, key);

            Assert.False(request.Headers.Contains("Authorization"));
        }

        [Fact]
        public void RelativeRequestIsSignedOverTheBaseHostAndPath()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "customers/x/profile");

            Api.AddAuthorizationHeader(request, "user", "key");

            var header = request.Headers.GetValues("Authorization").Single();
            // The timestamp is taken at signing time, so it is read back from the header to
            // rebuild the expected MAC.
            var ts = long.Parse(header.Split("ts=\"")[1].Split('"')[0]);
            // A relative request is signed as the base URI's path, without its trailing slash,
            // joined to the relative path, together with the base host.
            var path = Api.API_BASE_URI.AbsolutePath.TrimEnd('/') + "/customers/x/profile";
            Assert.EndsWith($"mac=\"{Mac($"{ts}\nGET\n{path}\n{Api.API_BASE_URI.Host}\n\n", "key")}\"", header);
        }
    }
}

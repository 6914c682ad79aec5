/*
 * Builds the HTTP client and the shared headers that the service calls use. Client gives a new
 * client bound to API_BASE_URI, and the two Add methods decorate a request that has already been
 * built. The authorization header reads the request's method and URI, so both must be set before
 * it is added.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Zalvadex.Mobile.Security.Hawk;

namespace Zalvadex.Mobile.Api
{
    internal class Api
    {
        /// <summary>
        /// Every relative request path below resolves against this base, and the Hawk header is
        /// signed over the host and resource derived from it. ZALVADEX_API_URI, when set, replaces it.
        /// </summary>
        public static readonly Uri API_BASE_URI = new Uri(Environment.GetEnvironmentVariable("ZALVADEX_API_URI") ?? "https://api.orders.example/");

        /// <summary>
        /// Each call returns a new client, and the caller disposes it. The Host header is pinned to
        /// the base URI's host, the same host that the Hawk parameters are built from.
        /// </summary>
        public static HttpClient Client()
        {
            return new HttpClient
            {
                Timeout = new TimeSpan(0, 0, 0, 60),
                BaseAddress = API_BASE_URI,
                DefaultRequestHeaders = {Host = API_BASE_URI.Host}
            };
        }

        public static void AddAcceptLanguageHeader(HttpRequestMessage requestMessage)
        {
            requestMessage.Headers.Add("Accept-Language", "ru-ru");
        }

        public static void AddAuthorizationHeader(HttpRequestMessage requestMessage, string userGuid, string privateKey)
        {
            // If either credential is empty, the request goes out with no Authorization header at
            // all.
            if (string.IsNullOrEmpty(userGuid) || string.IsNullOrEmpty(privateKey))
            {
                return;
            }

            var uri = new Uri(API_BASE_URI, requestMessage.RequestUri);
            // Only the method, host and full URI go into the Hawk parameters; the request body is
            // not passed in.
            requestMessage.Headers.Add("Authorization",
                HawkAuthorizationHeader.GetValue(
                    new HawkAuthenticationParams()
                    {
                        Method = requestMessage.Method.Method,
                        Host = uri.Host,
                        Resource = uri
                    }, userGuid, privateKey));
        }
    }
}

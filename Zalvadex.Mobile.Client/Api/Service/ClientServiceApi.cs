/*
 * Signs the client in and keeps its credentials in the settings store at CrossSettings.Current.
 * SignIn runs the activation call. On a successful code, with both an account guid and a private
 * key present, it writes them through the UserGuid and PrivateKey properties, which read and write
 * two settings keys. InvokeWithErrorHandler sends each request through InvokeInHttpClientScope and
 * deserializes the JSON body into the requested type. A 401 clears the stored credentials through
 * SignOut and broadcasts Unauthorized through MessagingCenter, and a socket failure broadcasts
 * ConnectFailure. Errors are not rethrown, so callers get null or default instead.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Zalvadex.Mobile.Api.Service;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Response;
using Zalvadex.Mobile.Client.Messages;

namespace Zalvadex.Mobile.Client.Api.Service
{
    public class ClientServiceApi : AbstractClientService, IClientServiceApi
    {
        public static readonly string logTag = "ClientServiceApi";
        public static readonly string USER_GUID_KEY = "Client.User.Guid";
        public static readonly string USER_PRIVATE_KEY = "Client.Private.Key";

        /// <summary>
        /// Default passed to GetValueOrDefault. The getters turn a value equal to it back into
        /// null, so callers test for null rather than for this value.
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;

        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Returns the activation response as received, even when no credentials were stored. It
        /// returns null if Activation threw, because the exception is swallowed.
        /// </summary>
        public override async Task<ActivateAccountResponse> SignIn(string guid, string pincode)
        {
            ActivateAccountResponse result = null;

            try
            {
                result = await this.Activation(guid, pincode);

                if (result?.Code == ResponseCode.Successful)
                {

                    var userIdentity = result.Result;

                    if (userIdentity?.Account?.Guid != null && userIdentity != null)
                    {
                        // Credentials are stored only as a pair. With a guid but no private key,
                        // nothing is written and any earlier values stay.
                        if (userIdentity.Account?.PrivateKey != null)
                        {
                            this.UserGuid = userIdentity.Account.Guid;
                            this.PrivateKey = userIdentity.Account.PrivateKey;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        public override async Task SignOut()
        {
            AppSettings.Remove(USER_GUID_KEY);
            AppSettings.Remove(USER_PRIVATE_KEY);
        }

        protected override async Task<TResult> InvokeWithErrorHandler<TResult>(HttpRequestMessage requestMessage)
        {
            TResult result = default(TResult);

            try
            {
                result = await InvokeInHttpClientScope(async client =>
                {
                    using (var responseMessage = await client.SendAsync(requestMessage))
                    {

                        var responseString = await responseMessage.Content.ReadAsStringAsync();

                        if (responseMessage.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            // Credentials are cleared before the message is sent, so Unauthorized
                            // subscribers already see no stored user. The body is parsed only after
                            // this check, so a non-JSON error page cannot stop it.
                            await SignOut();
                            MessagingCenter.Send(Application.Current, GlobalMessages.Unauthorized);
                            return default(TResult);
                        }
                        else
                        {
                            // Any status other than 401, including other error codes, is
                            // deserialized as TResult. A body that fails to parse throws into the
                            // catch below and yields default.
                            return JsonConvert.DeserializeObject<TResult>(responseString);
                        }
                    }
                });
            }
            catch (Exception exp)
            {
                // Only a failure wrapping a SocketException (the connection could not be made)
                // raises ConnectFailure. Other errors return default with no notification.
                if (exp.InnerException is System.Net.Sockets.SocketException)
                {
                    MessagingCenter.Send(Application.Current, GlobalMessages.ConnectFailure);
                }
            }

            return result;
        }

        /// <summary>
        /// Read from and written to the settings store on each access, so every instance sees the
        /// same stored guid.
        /// </summary>
        public override string UserGuid
        {
            get
            {
                string value = AppSettings.GetValueOrDefault(USER_GUID_KEY, SettingsDefault);
                return (value == SettingsDefault) ? null : value;
            }
            set
            {
                AppSettings.AddOrUpdateValue(USER_GUID_KEY, value);
            }
        }

        /// <summary>
        /// Stored beside UserGuid under its own key, and likewise read as null when unset.
        /// </summary>
        public override string PrivateKey
        {
            get
            {
                string value = AppSettings.GetValueOrDefault(USER_PRIVATE_KEY, SettingsDefault);
                return (value == SettingsDefault) ? null : value;
            }
            set
            {
                AppSettings.AddOrUpdateValue(USER_PRIVATE_KEY, value);
            }
        }
    }
}

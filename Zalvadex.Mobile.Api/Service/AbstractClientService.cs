/*
 * Client for an ordering backend. Most calls build a request message, add the Hawk and
 * Accept-Language headers, and hand it to the abstract InvokeWithErrorHandler, which subclasses
 * implement. The reply is unwrapped with ?. chains, so a null at any level reaches the caller as
 * null. SignIn stores UserGuid and PrivateKey, which later calls use both in their paths and for
 * signing, so SignIn has to succeed before those calls can be signed. Registration, Activation and
 * CancelOrder send through their own client and read the outcome themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Contract.Response;

namespace Zalvadex.Mobile.Api.Service
{
    /// <summary>
    /// Subclasses supply credential storage, error handling, sign-in by login and password, and
    /// sign-out.
    /// </summary>
    public abstract class AbstractClientService : ISecureServiceApi
    {
        #region const

        /// <summary>
        /// This field is static and shared by every instance. SignIn, Registration and
        /// FindOrderSlots put whatever it holds at call time into their paths.
        /// </summary>
        public static string CompanyGuid = "YOUR_COMPANY_GUID";

        #endregion

        /// <summary>
        /// The client is disposed once the awaited task finishes, so func must not keep it or start
        /// work that outlives that task.
        /// </summary>
        public async Task<TResult> InvokeInHttpClientScope<TResult>(Func<HttpClient, Task<TResult>> func)
        {
            using (var client = Api.Client())
            {
                return await func(client);
            }
        }

        public void AddAuthorizationHeader(HttpRequestMessage requestMessage)
        {
            // Uses the credentials as they are at call time. If either one is empty, no header is
            // added.
            Api.AddAuthorizationHeader(requestMessage, UserGuid, PrivateKey);
        }

        public void AddAcceptLanguageHeader(HttpRequestMessage requestMessage)
        {
            Api.AddAcceptLanguageHeader(requestMessage);
        }

        public void CallServiceApiErrorHappenedEvent(string eventArgument)
        {
        }
        
        #region Registration/autorize
        public async Task<CreateSessionResponseResult> SignIn(LoginInfo loginInfo)
        {
            // The request is not signed, because the credentials only exist after this call
            // returns.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, string.Format("/customers/companies/{0}/authorize", CompanyGuid)))
            {
                AddAcceptLanguageHeader(requestMessage);

                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(loginInfo), Encoding.UTF8, "application/json");

                var responseCreateSession = await InvokeWithErrorHandler<CreateSessionResponse>(requestMessage);
                // When the call yields no response or no result, null is returned and the stored
                // credentials stay as they were.
                if (responseCreateSession?.Result == null)
                {
                    return responseCreateSession?.Result;
                }

                // A missing UserId stores a null guid, so later requests go unsigned and carry
                // "customers//..." paths.
                UserGuid = responseCreateSession.Result.UserId?.Guid;
                PrivateKey = responseCreateSession.Result.PKey;

                return responseCreateSession.Result;
            }
        }

        /// <summary>
        /// Bypasses InvokeWithErrorHandler: any code other than Successful throws with the server's
        /// message, and the HTTP status is not checked.
        /// </summary>
        public async Task<Identity> Registration(string number)
        {
            using (var client = Api.Client())
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, string.Format("/companies/{0}/customers", CompanyGuid)))
            {
                // The phone number is sent wrapped in a PersonInfo object.
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(new PersonInfo() { Phone = number }), Encoding.UTF8, "application/json");

                {
                    using (var responseMessage = await client.SendAsync(requestMessage))
                    {
                        var response = JsonConvert.DeserializeObject<AddCustomerResponse>(await responseMessage.Content.ReadAsStringAsync());
                        if (response.Code != ResponseCode.Successful)
                        {
                            throw new Exception(response.ErrorMessage);
                        }

                        // A Successful code that has no customer still returns null.
                        return response.Result?.Customer;
                    }
                }
            }
        }

        public abstract Task<ActivateAccountResponse> SignIn(string login, string password);

        /// <summary>
        /// The request has neither an Authorization nor an Accept-Language header. guid and pincode
        /// are concatenated into the path as given, and the whole response is returned rather than
        /// its Result.
        /// </summary>
        public async Task<ActivateAccountResponse> Activation(string guid, string pincode)
        {
            using (var client = Api.Client())
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, "/customers/" + guid + "/pins/" + pincode))
            {
                using (var responseMessage = await client.SendAsync(requestMessage))
                {
                    var response = JsonConvert.DeserializeObject<ActivateAccountResponse>(await responseMessage.Content.ReadAsStringAsync());
                    if (response.Code != ResponseCode.Successful)
                    {
                        throw new Exception(response.ErrorMessage);
                    }

                    return response;
                }
            }
        }
        #endregion

        public async Task<ServiceTree[]> GetAllSevicesTree()
        {
            // The path has no leading '/', so it resolves against the base's directory.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, string.Format("customers/{0}/categories/all", UserGuid)))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);
                var responce = await InvokeWithErrorHandler<GetServiceTreeResponse>(requestMessage);

                return responce?.Result?.Categories;
            }
        }

        public async Task<CustomerCardInfo> GetProfile()
        {
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, string.Format("/customers/{0}/profile", UserGuid)))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);
                var responce = await InvokeWithErrorHandler<GetCustomerCardResponse>(requestMessage);

                return responce?.Result?.Customer;
            }
        }

        public async Task<Identity> UpdateUserProfile(CustomerCardInfoUpdate profile)
        {
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Put, string.Format("customers/{0}/profile", UserGuid)))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);

                // Null properties are left out of the JSON, so unset profile fields are not sent.
                // AddOrder and UpdateOrder serialize their nulls.
                var jsonString = JsonConvert.SerializeObject(profile, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                requestMessage.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

                var responce = await InvokeWithErrorHandler<UpdateCustomerCardResponse>(requestMessage);

                return responce?.Result?.Customer;
            }
        }

        /// <summary>
        /// Reports only success or failure through the HTTP status; the response body is never
        /// read. A 401 signs the user out before false is returned, and a server that cannot be
        /// reached gives false too.
        /// </summary>
        public async Task<bool> CancelOrder(string orderId)
        {
            using (var client = Api.Client())
            using (var request = new HttpRequestMessage(HttpMethod.Put, string.Format("users/{0}/orders/{1}/cancel", UserGuid, orderId)))
            {
                AddAuthorizationHeader(request);
                AddAcceptLanguageHeader(request);

                try
                {
                    using (var result = await client.SendAsync(request))
                    {
                        // A 401 is also not a success status, so false is returned after SignOut
                        // has been awaited.
                        if (result.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            await SignOut();
                        }

                        return result.IsSuccessStatusCode;
                    }
                }
                catch (HttpRequestException)
                {
                    return false;
                }
            }
        }

        public async Task<List<FullOrderCardInfo>> GetOrders()
        {
            // The page and mns values are fixed, and only the orders list is returned.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, string.Format("customers/{0}/orders?page=0&mns=3", UserGuid)))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);
                var responce = await InvokeWithErrorHandler<GetOrderCardsResponse>(requestMessage);

                return responce?.Result?.Orders;
            }
        }

        public async Task<GetOrderCardsResult> GetOrders(int page, int mns, int mxs, int pageSize = 10)
        {
            // The query lists mxs before mns, unlike the parameter order. For example,
            // GetOrders(2, 1, 5) sends page=2&mxs=5&mns=1&pageSize=10.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, string.Format("customers/{0}/orders?page={1}&mxs={2}&mns={3}&pageSize={4}", UserGuid, page, mxs, mns, pageSize)))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);
                var responce = await InvokeWithErrorHandler<GetOrderCardsResponse>(requestMessage);
                
                return responce?.Result;
            }
        }

        public async Task<OrderCardInfo> GetOrder(string orderGuid)
        {
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, string.Format("users/{0}/orders/{1}", UserGuid, orderGuid)))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);
                var responce = await InvokeWithErrorHandler<GetOrderResponse>(requestMessage);
                
                // A new OrderCardInfo is always returned and given the whole response, even when
                // that response is null. What it contains then depends on FromResponse.
                return new OrderCardInfo().FromResponse(responce);
            }
        }

        public abstract Task SignOut();

        public async Task<OrderExecutivesSlotsResult[]> FindOrderSlots(OrdersSlotsBindingModel seachExecutivesParams)
        {
            // The path is built from CompanyGuid rather than UserGuid, but the request is still
            // signed with the user's credentials.
            var requestUrl = string.Format("/companies/{0}/order/slots", CompanyGuid);

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, requestUrl))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);
                var jsonString = JsonConvert.SerializeObject(seachExecutivesParams);
                requestMessage.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

                var responce = await InvokeWithErrorHandler<GetOrderExecutivesSlotsResponse>(requestMessage);

                // The slots are copied into an array, and null is returned if any level is
                // missing.
                return responce?.Result?.Slots?.ToArray();
            }
        }

        public async Task<PromocodeInfo> GetPromoCodeInfo(string name)
        {
            // A null name becomes empty and the code is upper-cased invariantly, so "summer"
            // requests ".../promocodes/SUMMER". The name is not escaped.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, string.Format("customers/{0}/promocodes/{1}", UserGuid, (name ?? string.Empty).ToUpperInvariant())))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);
                var responce = await InvokeWithErrorHandler<GetPromocodeInfoResponse>(requestMessage);

                return responce?.Result?.Promocode;
            }
        }

        public async Task<PromocodeInfo> GetUserPromoCodeInfo(string name)
        {
            // This is the same lookup as GetPromoCodeInfo, but under the users/ prefix with a
            // codeword segment.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, string.Format("users/{0}/promocodes/codeword/{1}", UserGuid, (name ?? string.Empty).ToUpperInvariant())))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);
                var responce = await InvokeWithErrorHandler<GetPromocodeInfoResponse>(requestMessage);

                return responce?.Result?.Promocode;
            }
        }

        public async Task<Identity> AddOrder(OrderModelDto order)
        {
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, string.Format("users/{0}/orders", UserGuid)))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);

                // Default settings are used, so null properties are sent as JSON nulls.
                var jsonString = JsonConvert.SerializeObject(order);
                requestMessage.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");
                
                var responce = await InvokeWithErrorHandler<CreateOrderResponse>(requestMessage);
                return responce?.Result?.Order;
            }
        }

        public async Task<Identity> UpdateOrder(OrderModelDto order)
        {
            // This uses the same collection path as AddOrder, but with PUT and a leading '/'.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Put, string.Format("/users/{0}/orders", UserGuid)))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);
                                
                var jsonString = JsonConvert.SerializeObject(order);
                requestMessage.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

                var responce = await InvokeWithErrorHandler<UpdateOrderResponse>(requestMessage);
                return responce?.Result?.Order;
            }
        }

        public async Task<List<FavoriteExecutive>> GetFavoriteExutives(string categoryId, string address, long duration, long startTime, long endTime, string orderId = null, string executiveId = null)
        {
            // The address is escaped, so a space, '&' or '#' in it stays inside its parameter.
            var request = string.Format("customers/{0}/categories/{1}/favorit-executives?address={2}&duration={3}&startTime={4}&endTime={5}", 
                                        UserGuid, categoryId, Uri.EscapeDataString(address ?? string.Empty), duration, startTime, endTime);
            // Both ids are needed. If either is missing, both are dropped, and unlike the address
            // they are appended unescaped.
            if(!string.IsNullOrEmpty(executiveId) && !string.IsNullOrEmpty(orderId))
            {
                request += "&executiveId=" + executiveId + "&orderId=" + orderId;
            }
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, request))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);

                var responce = await InvokeWithErrorHandler<GetFavoriteExecutivesResponse>(requestMessage);
                return responce?.Result?.Executives;
            }
        }

        public async Task<Identity> GetAnyFavoriteExutive(string categoryId)
        {
            // Only the identity of the executive is returned, and null when the result has none.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, string.Format("customers/{0}/categories/{1}/any-favorit-executives", UserGuid, categoryId)))
            {
                AddAuthorizationHeader(requestMessage);
                AddAcceptLanguageHeader(requestMessage);

                var responce = await InvokeWithErrorHandler<GetAnyFavoriteExecutiveResponse>(requestMessage);
                return responce?.Result?.Executive;
            }
        }

        /// <summary>
        /// Callers treat a null return as "no result" and guard every member access with ?.
        /// accordingly.
        /// </summary>
        protected abstract Task<TResult> InvokeWithErrorHandler<TResult>(HttpRequestMessage requestMessage) where TResult : class;

        /// <summary>
        /// SignIn sets this value, and every user-scoped path and signature reads it.
        /// </summary>
        public abstract string UserGuid { get; set; }

        /// <summary>
        /// SignIn sets this value, and it is used only to sign requests, never sent in a path.
        /// </summary>
        public abstract string PrivateKey { get; set; }
    }
}

// Stands in for the company's API server, the HTTP API that Zalvadex.Mobile.Api's AbstractClientService calls: a minimal API on
// 127.0.0.1 that checks the Hawk signature of each signed request and keeps its state in memory (Store.cs, data.json).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Zalvadex.Mobile.ApiServer;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Contract.Response;
using Zalvadex.Mobile.Security.Hawk;

var at = Array.IndexOf(args, "--urls");
var url = at >= 0 && at + 1 < args.Length ? args[at + 1]
    : args.FirstOrDefault(a => a.StartsWith("--urls="))?.Substring(7) ?? args.FirstOrDefault(a => !a.StartsWith("--")) ?? "http://127.0.0.1:5080";
ApiServerHost.Start(url).WaitForShutdown();

namespace Zalvadex.Mobile.ApiServer
{
    /// <summary>The SMS gateway: "sends" a PIN by writing it to the output, and keeps the last one per phone.</summary>
    public static class SmsGateway
    {
        static readonly ConcurrentDictionary<string, string> pins = new ConcurrentDictionary<string, string>();

        public static void Send(string phone, string pin)
        {
            pins[phone] = pin;
            Console.WriteLine($"SMS to {phone}: {pin}");
        }

        public static string LastPin(string phone) => pins.TryGetValue(phone, out var pin) ? pin : null;
    }

    public static class ApiServerHost
    {
        /// <summary>Starts the server with fresh state from data.json on the url (port 0 picks a free one; see app.Urls).</summary>
        public static WebApplication Start(string url)
        {
            var store = new Store(Path.Combine(AppContext.BaseDirectory, "data.json"));
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            var app = builder.Build();

            string Route(HttpContext ctx, string key) => ctx.Request.RouteValues[key] as string;

            // The Hawk header: id is the customer's guid, mac the HMAC over the request with the customer's key.
            Customer Auth(HttpContext ctx)
            {
                var header = ctx.Request.Headers.Authorization.ToString();
                var fields = Regex.Matches(header, "(\\w+)=\"([^\"]*)\"").GroupBy(m => m.Groups[1].Value).ToDictionary(g => g.Key, g => g.Last().Groups[2].Value);
                if (!header.StartsWith("Hawk ") || !fields.TryGetValue("id", out var id)
                    || !fields.TryGetValue("ts", out var ts) || !long.TryParse(ts, out var seconds) || !fields.TryGetValue("mac", out var mac))
                    return null;
                var customer = store.D.Customers.FirstOrDefault(c => c.Guid == id && c.PrivateKey != null);
                var routeGuid = Route(ctx, "g");
                // A route that carries a customer guid must be signed by that same customer, so
                // one customer's key cannot reach another's data.
                if (customer == null || routeGuid != null && routeGuid != id)
                    return null;
                var parameters = new HawkAuthenticationParams
                {
                    Method = ctx.Request.Method,
                    Host = ctx.Request.Host.Host,
                    Resource = new Uri("http://localhost" + ctx.Features.Get<IHttpRequestFeature>().RawTarget),
                    Timestamp = TimeSpan.FromSeconds(seconds)
                };
                return HawkAuthorizationHeader.CalculateHash(parameters, customer.PrivateKey) == mac ? customer : null;
            }

            void Map(string method, string pattern, bool signed, Func<HttpContext, Customer, string, IResult> handler) =>
                app.MapMethods(pattern, new[] { method }, async (HttpContext ctx) =>
                {
                    var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                    // The lock lets only one request at a time touch the in-memory store, so
                    // handlers need no locking of their own. The body is read before the lock is
                    // taken.
                    lock (store)
                    {
                        Customer customer = null;
                        if (signed && (customer = Auth(ctx)) == null)
                            return Results.Text("Unauthorized", "text/plain", statusCode: 401);
                        return handler(ctx, customer, body);
                    }
                });

            // Registration and sign-in (unsigned)
            Map("POST", "/customers/companies/{company}/authorize", false, (ctx, _, body) =>
            {
                var login = JsonConvert.DeserializeObject<LoginInfo>(body);
                var c = store.ByPhone(login?.UserName);
                if (c?.Password == null || c.Password != login.PasswordSalt)
                    return Fail(new CreateSessionResponse(), "Неверный логин или пароль");
                c.PrivateKey = c.PrivateKey ?? Store.NewKey();
                return Send(new CreateSessionResponse { Result = { UserId = new Identity(c), PKey = c.PrivateKey } });
            });
            Map("POST", "/companies/{company}/customers", false, (ctx, _, body) =>
            {
                var phone = Store.Digits(JsonConvert.DeserializeObject<PersonInfo>(body)?.Phone);
                if (!Regex.IsMatch(phone, "^[0-9]{9,15}$"))
                    return Fail(new AddCustomerResponse(), "Неверный номер телефона");
                var c = store.ByPhone(phone) ?? store.AddCustomer(phone);
                // Each registration, new or repeated, replaces the customer's PIN with a fresh
                // random one, zero-padded to four digits, so 42 gives "0042".
                c.Pin = Random.Shared.Next(10000).ToString("D4");
                SmsGateway.Send(phone, c.Pin);
                return Send(new AddCustomerResponse { Result = { Customer = new Identity(c) } });
            });
            Map("GET", "/customers/{guid}/pins/{pin}", false, (ctx, _, body) =>
            {
                var c = store.D.Customers.FirstOrDefault(x => x.Guid == Route(ctx, "guid"));
                if (c?.Pin == null || c.Pin != Route(ctx, "pin"))
                    return Fail(new ActivateAccountResponse(), "Неверный код подтверждения");
                (c.Pin, c.PrivateKey) = (null, Store.NewKey());
                return Send(new ActivateAccountResponse { Result = { Account = new ApiAccessInfo { Id = c.Id, Guid = c.Guid, PrivateKey = c.PrivateKey } } });
            });

            // Catalogue and profile
            Map("GET", "/customers/{g}/categories/all", true, (ctx, c, _) =>
                Send(new GetServiceTreeResponse { Result = { Categories = store.D.Services.ToArray() } }));
            Map("GET", "/customers/{g}/profile", true, (ctx, c, _) =>
                Send(new GetCustomerCardResponse { Result = { Customer = store.Profile(c) } }));
            Map("PUT", "/customers/{g}/profile", true, (ctx, c, body) =>
            {
                store.Update(c, JsonConvert.DeserializeObject<CustomerCardInfo>(body) ?? new CustomerCardInfo());
                return Send(new UpdateCustomerCardResponse { Result = { Customer = new Identity(c) } });
            });

            // Orders
            Map("GET", "/customers/{g}/orders", true, (ctx, c, _) =>
            {
                int Query(string key, int value) => int.TryParse(ctx.Request.Query[key], out var v) ? v : value;
                // Pages count from 0, so page 2 with pageSize 10 returns the 21st to 30th orders
                // of the newest-first list. The status numbers mns and mxs are both inclusive
                // bounds.
                var (page, size, min, max) = (Query("page", 0), Query("pageSize", 10), Query("mns", 0), Query("mxs", int.MaxValue));
                var orders = store.Orders.Where(o => o.CustomerGuid == c.Guid && (int)o.Status >= min && (int)o.Status <= max)
                    .OrderByDescending(o => o.StartTimeUnixMs).ToList();
                return Send(new GetOrderCardsResponse
                {
                    Result = { TotalCount = orders.Count, Orders = orders.Skip(page * size).Take(size).Select(o => store.Full(o, c)).ToList() }
                });
            });
            Map("GET", "/users/{g}/orders/{order}", true, (ctx, c, _) =>
            {
                var o = store.Find(c, Route(ctx, "order"));
                return o == null ? Results.NotFound() : Send(store.Detail(o));
            });
            Map("POST", "/users/{g}/orders", true, (ctx, c, body) =>
            {
                var o = JsonConvert.DeserializeObject<Order>(body);
                var error = store.Add(c, o);
                return error != null ? Fail(new CreateOrderResponse(), error, 409)
                    : Send(new CreateOrderResponse { Result = { Order = new Identity { Id = o.Id, Guid = o.Guid } } });
            });
            Map("PUT", "/users/{g}/orders", true, (ctx, c, body) =>
            {
                var o = JsonConvert.DeserializeObject<Order>(body);
                var (status, error) = store.Update(c, o);
                return error != null ? Fail(new UpdateOrderResponse(), error, status)
                    : Send(new UpdateOrderResponse { Result = { Order = new Identity { Id = o.Id, Guid = o.Guid } } });
            });
            Map("PUT", "/users/{g}/orders/{order}/cancel", true, (ctx, c, _) =>
            {
                var o = store.Find(c, Route(ctx, "order"));
                if (o == null)
                    return Results.NotFound();
                if (o.Status >= OrderStatus.Completed)
                    return Results.Conflict();
                store.Cancel(c, o);
                return Send(new UpdateOrderResponse { Result = { Order = new Identity { Id = o.Id, Guid = o.Guid } } });
            });
            Map("POST", "/companies/{company}/order/slots", true, (ctx, c, body) =>
            {
                var slots = store.Slots(JsonConvert.DeserializeObject<OrdersSlotsBindingModel>(body) ?? new OrdersSlotsBindingModel());
                return slots == null ? Fail(new GetOrderExecutivesSlotsResponse(), "Неизвестная услуга")
                    : Send(new GetOrderExecutivesSlotsResponse { Result = { Slots = slots } });
            });

            // Promo codes
            IResult Promo(PromocodeInfo p) => p == null ? Fail(new GetPromocodeInfoResponse(), "Промокод недействителен")
                : Send(new GetPromocodeInfoResponse { Result = { Promocode = p } });
            Map("GET", "/customers/{g}/promocodes/{code}", true, (ctx, c, _) => Promo(store.Promo(c, Route(ctx, "code"), false)));
            Map("GET", "/users/{g}/promocodes/codeword/{code}", true, (ctx, c, _) => Promo(store.Promo(c, Route(ctx, "code"), true)));

            // Favourite executives
            Map("GET", "/customers/{g}/categories/{category}/favorit-executives", true, (ctx, c, _) =>
            {
                long Query(string key) => long.TryParse(ctx.Request.Query[key], out var v) ? v : 0;
                var executives = store.Favorites(c).Select(e => new FavoriteExecutive
                {
                    Id = e.Id, Guid = e.Guid, FirstName = e.FirstName, LastName = e.LastName, Avatar = e.Avatar,
                    AvailableTimeSlots = store.FreeSpans(e, Query("startTime"), Query("endTime"), Query("duration"), ctx.Request.Query["orderId"])
                }).Where(e => e.AvailableTimeSlots.Count > 0).ToList();
                return Send(new GetFavoriteExecutivesResponse { Result = { Executives = executives } });
            });
            Map("GET", "/customers/{g}/categories/{category}/any-favorit-executives", true, (ctx, c, _) =>
                Send(new GetAnyFavoriteExecutiveResponse { Result = { Executive = store.Favorites(c).Select(e => new Identity(e)).FirstOrDefault() } }));

            app.Start();
            Console.WriteLine("API server listening on " + string.Join(", ", app.Urls));
            return app;
        }

        static IResult Send(object body, int status = 200) =>
            Results.Content(JsonConvert.SerializeObject(body), "application/json", Encoding.UTF8, status);

        static IResult Fail<T>(Response<T> response, string error, int status = 400) where T : Contract.Behavior.IResult, new()
        {
            (response.Code, response.ErrorMessage, response.Result) = (ResponseCode.Failed, error, default);
            return Send(response, status);
        }
    }
}

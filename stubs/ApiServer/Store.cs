// Part of the stand-in for the company's API server (see Program.cs): its state in memory, seeded from data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Contract.Response;

namespace Zalvadex.Mobile.ApiServer
{
    public class Executive : ExecutiveInfo { public int[] Hours { get; set; } public int[] DaysOff { get; set; } }
    public class Customer : CustomerCardInfo { public string Pin { get; set; } }
    public class Promo : PromocodeInfo { public int StartDay { get; set; } public int EndDay { get; set; } }
    public class Order : OrderModelDto { public int Id { get; set; } public string InternalId { get; set; } public DateTime CreatedOn { get; set; } }

    public class SeedOrder
    {
        public string Guid { get; set; }
        public string Customer { get; set; }
        public int Day { get; set; }
        public double Hour { get; set; }
        public OrderStatus Status { get; set; }
        public RepeateEvery Periodicity { get; set; }
        public string Comment { get; set; }
        public string[] Executives { get; set; }
        public Dictionary<string, int> Services { get; set; }
    }

    public class Data
    {
        public string Icon { get; set; }
        public List<ServiceTree> Services { get; set; }
        public List<Executive> Executives { get; set; }
        public List<Promo> Promocodes { get; set; }
        public List<Customer> Customers { get; set; }
        public List<SeedOrder> Orders { get; set; }
    }

    public class Store
    {
        const long HalfHour = 30 * 60 * 1000;
        public readonly Data D;
        public readonly List<Order> Orders = new List<Order>();
        readonly List<ServiceInfo> all;

        public Store(string path)
        {
            D = JsonConvert.DeserializeObject<Data>(File.ReadAllText(path));
            all = D.Services.SelectMany(s => new ServiceInfo[] { s }.Concat(s.Children ?? new ServiceTree[0])).ToList();
            foreach (var s in all.Cast<ServiceTree>())
                (s.Children, s.Icon) = (s.Children ?? new ServiceTree[0], s.ParentId == null ? s.Icon : s.Icon ?? D.Icon);
            foreach (var p in D.Promocodes)
            {
                p.StartDate = DateTime.Today.AddDays(p.StartDay).ToUniversalTime();
                p.EndDate = DateTime.Today.AddDays(p.EndDay + 1).ToUniversalTime();
                (p.StartDateJs, p.EndDateJs) = (Ms(p.StartDate), Ms(p.EndDate));
            }
            foreach (var c in D.Customers)
            {
                c.UserName = c.Phone;
                c.Phones = c.Phones ?? new List<PhoneInfo> { new PhoneInfo { Id = c.Id, Number = c.Phone, Primary = true } };
                c.Addresses = c.Addresses ?? (c.Address == null ? new AddressInfo[0] : new[] { c.Address });
            }
            foreach (var s in D.Orders)
            {
                var c = D.Customers.First(x => x.Guid == s.Customer);
                var units = s.Services.SelectMany(kv => Enumerable.Repeat(all.First(x => x.Alias == kv.Key), kv.Value)).ToList();
                var start = Ms(DateTime.Today.AddDays(s.Day).AddHours(s.Hour));
                var n = s.Executives.Length;
                Orders.Add(new Order
                {
                    Id = Orders.Count + 1, Guid = s.Guid, InternalId = "ZX-" + (1001 + Orders.Count), CreatedOn = FromMs(start).AddDays(-2),
                    CustomerGuid = c.Guid, Comment = s.Comment, StartTimeUnixMs = start, Status = s.Status, Periodicity = s.Periodicity,
                    Source = SourceType.Mobile, OrderAddress = c.Address, ContactPersonFName = c.FirstName, ContactPersonLName = c.LastName,
                    ContactPersonPhone = c.Phone, PaymentPrice = units.Sum(u => u.HourlyRate), OrderDurationMs = Split(units.Sum(u => u.MinTime), n),
                    ExecutorCount = n,
                    SubOrders = s.Executives.Select((e, i) => new SubOrders
                    {
                        Executor = new TasksExecutor { ExecutorId = e },
                        StatusOfTasks = s.Status == OrderStatus.Completed ? TaskStatus.Completed : TaskStatus.Scheduled,
                        Tasks = Share(units, n, i).Select(u => new OrdersTask { ScheduledOnUnixMs = start, Service = new Service { ServiceId = u.Guid } }).ToList()
                    }).ToList()
                });
            }
        }

        public static long Ms(DateTime t) => (long)(t.ToUniversalTime() - DateTime.UnixEpoch).TotalMilliseconds;
        public static DateTime FromMs(double ms) => DateTime.UnixEpoch.AddMilliseconds(ms);
        public static T Copy<T>(object o) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(o));
        public static string NewKey() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        public static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());
        // Hours of work shared by n executives, rounded up to half an hour, in ms.
        static long Split(decimal hours, int n) => (long)(Math.Ceiling(hours / Math.Max(1, n) * 2) / 2 * 3600000);
        // The i-th of n executives does every n-th unit.
        static IEnumerable<T> Share<T>(IEnumerable<T> units, int n, int i) => units.Where((u, j) => j % n == i);

        ServiceInfo Svc(string guid) => all.FirstOrDefault(s => s.Guid == guid);
        Executive Exec(string guid) => D.Executives.FirstOrDefault(e => e.Guid == guid);
        public Customer ByPhone(string phone) => D.Customers.FirstOrDefault(c => Digits(c.Phone) == Digits(phone) && phone != null);
        public Order Find(Customer c, string guid) => Orders.FirstOrDefault(o => o.Guid == guid && o.CustomerGuid == c.Guid);

        public Customer AddCustomer(string phone)
        {
            var c = new Customer
            {
                Id = D.Customers.Max(x => x.Id) + 1, Guid = System.Guid.NewGuid().ToString(), Phone = phone, UserName = phone,
                FirstName = "", LastName = "", Phones = new List<PhoneInfo> { new PhoneInfo { Number = phone, Primary = true } }, Addresses = new AddressInfo[0]
            };
            D.Customers.Add(c);
            return c;
        }

        public CustomerCardInfo Profile(Customer c)
        {
            var p = Copy<CustomerCardInfo>(c);
            p.Password = p.PrivateKey = null;
            return p;
        }

        public void Update(Customer c, CustomerCardInfo u)
        {
            (c.FirstName, c.LastName, c.Email) = (u.FirstName ?? c.FirstName, u.LastName ?? c.LastName, u.Email ?? c.Email);
            var phone = Digits(u.Phones?.FirstOrDefault(p => p.Primary)?.Number);
            if (phone != "" && (ByPhone(phone) ?? c) == c)
                (c.Phone, c.UserName, c.Phones) = (phone, phone, u.Phones);
            if (u.Addresses?.Length > 0)
                (c.Addresses, c.Address) = (u.Addresses, u.Addresses.FirstOrDefault(a => a.Primary) ?? u.Addresses[0]);
        }

        // Working that day, inside the working hours and not booked by another order (except the one named).
        bool Free(Executive e, long start, long end, string exceptOrder)
        {
            var (s, f) = (FromMs(start).ToLocalTime(), FromMs(end).ToLocalTime());
            return !(e.DaysOff ?? new int[0]).Contains((int)s.DayOfWeek) && s.TimeOfDay >= TimeSpan.FromHours(e.Hours[0]) && f <= s.Date.AddHours(e.Hours[1])
                && !Orders.Any(o => o.Guid != exceptOrder && o.Status != OrderStatus.Cancelled && o.SubOrders.Any(x => x.Executor?.ExecutorId == e.Guid)
                                    && o.StartTimeUnixMs < end && start < o.StartTimeUnixMs + o.OrderDurationMs);
        }

        // Starts every half hour, not in the past, such that the work ends inside the interval.
        static IEnumerable<long> Starts(long from, long to, long duration)
        {
            for (var t = (Math.Max(from, Ms(DateTime.UtcNow)) + HalfHour - 1) / HalfHour * HalfHour; t + duration <= to; t += HalfHour)
                yield return t;
        }

        public List<OrderExecutivesSlotsResult> Slots(OrdersSlotsBindingModel m)
        {
            var units = (m.ServicesIds ?? new string[0]).Select(Svc).ToList();
            if (units.Contains(null))
                return null;
            var n = Math.Max(1, m.ExecutivesCount);
            var duration = Split(units.Sum(u => u.MinTime), n);
            var slots = new List<OrderExecutivesSlotsResult>();
            foreach (var t in Starts(m.StartTimeIntervalUnixMs, m.EndTimeIntervalUnixMs, duration))
            {
                var free = D.Executives.Where(e => Free(e, t, t + duration, m.OrderId)).Take(n).ToList();
                if (free.Count == n)
                    slots.Add(new OrderExecutivesSlotsResult
                    {
                        OrdersStartTimeUnixMs = t,
                        Executives = free.Select((e, i) => new OrdersExecutiveResult
                        {
                            Guid = e.Guid, ScheduledOnUnixMs = t, Avatar = e.Avatar, FirstName = e.FirstName, LastName = e.LastName,
                            Services = Share(units, n, i).GroupBy(u => u.Guid).Select(g => new OrdersServiceResult { Guid = g.Key, Count = g.Count() }).ToList()
                        }).ToList()
                    });
            }
            return slots;
        }

        public List<Timespan> FreeSpans(Executive e, long from, long to, long duration, string exceptOrder) =>
            Starts(from, to, duration).Where(t => Free(e, t, t + duration, exceptOrder))
                .Select(t => new Timespan { Start = FromMs(t), End = FromMs(t + duration), StartJS = t, EndJS = t + duration }).ToList();

        // The executives who worked the customer's completed orders.
        public List<Executive> Favorites(Customer c) =>
            Orders.Where(o => o.CustomerGuid == c.Guid && o.Status == OrderStatus.Completed)
                .SelectMany(o => o.SubOrders.Select(s => Exec(s.Executor?.ExecutorId))).Where(e => e != null).Distinct().ToList();

        public PromocodeInfo Promo(Customer c, string code, bool personal)
        {
            var now = DateTime.UtcNow;
            var p = D.Promocodes.FirstOrDefault(x => string.Equals(x.Codeword, code, StringComparison.OrdinalIgnoreCase));
            var forCustomer = p?.CustomersIds?.Contains(c.Id) == true;
            var valid = p != null && p.StatusKey == PromocodeStatus.Active && p.StartDate <= now && now < p.EndDate
                        && (p.QuantityOfUsing == null || p.QuantityOfUses < p.QuantityOfUsing)
                        && (forCustomer || !personal && (p.CustomersIds == null || p.CustomersIds.Count == 0));
            return valid ? Copy<PromocodeInfo>(p) : null;
        }

        string Check(Order o, string self)
        {
            if (o?.SubOrders == null || o.SubOrders.Count == 0)
                return "В заказе нет исполнителей";
            if (o.SubOrders.Any(s => s.Tasks == null || s.Tasks.Any(t => Svc(t.Service?.ServiceId) == null)))
                return "Неизвестная услуга";
            foreach (var s in o.SubOrders)
            {
                var e = Exec(s.Executor?.ExecutorId);
                if (e == null)
                    return "Исполнитель не найден";
                if (!Free(e, (long)o.StartTimeUnixMs, (long)(o.StartTimeUnixMs + o.OrderDurationMs), self))
                    return "Исполнитель " + e.FirstName + " " + e.LastName + " уже занят в это время";
            }
            return null;
        }

        public string Add(Customer c, Order o)
        {
            var error = Check(o, null);
            if (error != null)
                return error;
            var promo = o.Promocode?.Codeword == null ? null : Promo(c, o.Promocode.Codeword, false);
            if (o.Promocode?.Codeword != null && promo == null)
                return "Промокод недействителен";
            if (o.WrittenOffCustomerBalance > c.Balance)
                return "Недостаточно бонусов на счёте";
            if (promo != null)
            {
                D.Promocodes.First(p => p.Id == promo.Id).QuantityOfUses++;
                o.Promocode = new Promocode { Codeword = promo.Codeword, TypeId = promo.TypeId, Value = promo.Value };
            }
            c.Balance -= o.WrittenOffCustomerBalance;
            o.Id = Orders.Count == 0 ? 1 : Orders.Max(x => x.Id) + 1;
            (o.Guid, o.InternalId, o.CreatedOn, o.CustomerGuid) = (System.Guid.NewGuid().ToString(), "ZX-" + (1000 + o.Id), DateTime.UtcNow, c.Guid);
            Orders.Add(o);
            return null;
        }

        // Returns the HTTP status of a refusal and its text, or (200, null).
        public (int, string) Update(Customer c, Order o)
        {
            var old = Find(c, o?.Guid);
            if (old == null)
                return (404, "Заказ не найден");
            if (old.Status >= OrderStatus.Completed)
                return (409, "Заказ уже завершён");
            var error = Check(o, old.Guid);
            if (error != null)
                return (409, error);
            (o.Id, o.InternalId, o.CreatedOn, o.CustomerGuid, o.Status, o.Promocode, o.WrittenOffCustomerBalance) =
                (old.Id, old.InternalId, old.CreatedOn, c.Guid, old.Status, old.Promocode, old.WrittenOffCustomerBalance);
            Orders[Orders.IndexOf(old)] = o;
            return (200, null);
        }

        public void Cancel(Customer c, Order o)
        {
            o.Status = OrderStatus.Cancelled;
            c.Balance += o.WrittenOffCustomerBalance;
        }

        ExecutiveInfo Card(string executiveGuid) => Copy<ExecutiveInfo>(Exec(executiveGuid));

        public FullOrderCardInfo Full(Order o, Customer c)
        {
            var start = FromMs(o.StartTimeUnixMs);
            var end = start.AddMilliseconds(o.OrderDurationMs);
            var taskStatus = o.Status == OrderStatus.Completed ? TaskStatus.Completed : o.Status == OrderStatus.Cancelled ? TaskStatus.Cancelled : TaskStatus.Scheduled;
            return new FullOrderCardInfo
            {
                Id = o.Id, Guid = o.Guid, InternalId = o.InternalId, Status = o.Status, Source = o.Source, Address = o.OrderAddress, RepeateEvery = o.Periodicity,
                Comment = o.Comment, CreatedOn = o.CreatedOn, CreatedOnJS = Ms(o.CreatedOn), WrittenOffCustomerBalance = o.WrittenOffCustomerBalance,
                DesiredStartTime = start, DesiredEndTime = end, DesiredStartTimeJS = Ms(start), DesiredEndTimeJS = Ms(end),
                Customer = new CustomerInfo { Id = c.Id, Guid = c.Guid, FirstName = o.ContactPersonFName, LastName = o.ContactPersonLName, Phone = o.ContactPersonPhone },
                Tasks = o.SubOrders.SelectMany(s => s.Tasks.Select(t => new OrderTaskInfo
                {
                    OrderId = o.Id, Status = taskStatus, Executive = Card(s.Executor?.ExecutorId), Service = Svc(t.Service.ServiceId), ServiceId = Svc(t.Service.ServiceId).Id,
                    ScheduledOn = FromMs(t.ScheduledOnUnixMs), ScheduledOnJS = (long)t.ScheduledOnUnixMs, Address = o.OrderAddress, ServiceAmount = 1
                })).ToArray()
            };
        }

        // The order as it was sent: one sub-order per executor with a task per unit of service.
        public GetOrderResponse Detail(Order o) => new GetOrderResponse
        {
            Guid = o.Guid, CustomerGuid = o.CustomerGuid, Comment = o.Comment, StartTimeUnixMs = (long)o.StartTimeUnixMs, Status = (int)o.Status,
            Source = o.Source, OrderAddress = o.OrderAddress, ContactPersonFName = o.ContactPersonFName, ContactPersonLName = o.ContactPersonLName,
            ContactPersonPhone = o.ContactPersonPhone, PaymentPrice = (double)o.PaymentPrice, OrderDurationMs = (long)o.OrderDurationMs,
            InternalId = o.InternalId, WrittenOffCustomerBalance = o.WrittenOffCustomerBalance, ExecutorCount = o.ExecutorCount,
            Periodicity = o.Periodicity, Promocode = o.Promocode,
            SubOrders = o.SubOrders.Select(s => new SubOrder
            {
                Executor = new GetExecutorResult { ExecutorId = s.Executor?.ExecutorId, FirstName = Exec(s.Executor?.ExecutorId)?.FirstName, LastName = Exec(s.Executor?.ExecutorId)?.LastName },
                // OrdersTask carries no count: each task is one unit, the client adds them up.
                Tasks = s.Tasks.Select(t => new GetTasksResult { Service = new GetServiceResult { ServiceId = t.Service?.ServiceId } }).ToList()
            }).ToList()
        };
    }
}

/*
 * Drives jobs through the visible element tree instead of calling view models directly. Tree walks
 * logical children depth-first, Find takes the first element of a type that passes an optional
 * test, Click presses a button by its localized text, Tap fires a view's first tap recognizer, and
 * Next presses the button bound to the page view model's Next command. ToTimeSlots is the shared
 * route from a new order to a chosen slot. The jobs then check the result on the server through
 * ServiceApi. All of them rely on the static server, the Locator and MessagingCenter shared with
 * AppFixture, so each one restarts the server to begin from seeded data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Client.View.Controls;
using Zalvadex.Mobile.Client.View.Dialog;
using Zalvadex.Mobile.Client.View.FAQ;
using Zalvadex.Mobile.Client.View.Order;
using Zalvadex.Mobile.Client.View.OrderDetails;
using Zalvadex.Mobile.Client.View.OrdersList;
using Zalvadex.Mobile.Client.View.Profile;
using Zalvadex.Mobile.Client.View.SignIn;
using Zalvadex.Mobile.Client.ViewModel.FAQ;
using Zalvadex.Mobile.Client.ViewModel.Menu;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Zalvadex.Mobile.Client.ViewModel.OrderDetails;
using Zalvadex.Mobile.Client.ViewModel.OrdersList;
using Zalvadex.Mobile.Client.ViewModel.Profile;
using Zalvadex.Mobile.Client.ViewModel.SignIn;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Control.Resx;
using static Zalvadex.Mobile.Client.Tests.AppFixture;

namespace Zalvadex.Mobile.Client.Tests
{
    /// <summary>Jobs 4 to 12 through the app's pages, view models and navigation; each test starts and ends with a fresh server.</summary>
    [Collection("app")]
    public class OrderJobTests : IDisposable
    {
        /// <summary>
        /// Ids from the seeded server data: Maria is an executive and ComingOrder is the customer's
        /// one current order; both are compared with guids read back from the server.
        /// </summary>
        const string Maria = "d02a1423-e7a7-46df-a142-8903221bfadd", ComingOrder = "9033aacf-6c0a-4f43-bd8b-a0a9e85be28e";

        /// <summary>
        /// Restarting before and after each test resets the server's seeded state, so orders added
        /// or cancelled in one job don't reach the next.
        /// </summary>
        public OrderJobTests() => RestartServer();

        public void Dispose() => RestartServer();

        /// <summary>
        /// Pre-order walk: the element itself, then each logical child's subtree in order, so the
        /// first match is the one nearest the top and leftmost.
        /// </summary>
        static IEnumerable<Element> Tree(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));

        /// <summary>
        /// With no test given, every element of type T matches; First throws when none does, which
        /// fails the test.
        /// </summary>
        static T Find<T>(Element root, Func<T, bool> match = null) => Tree(root).OfType<T>().First(x => match?.Invoke(x) ?? true);

        static Page Current => ClientApp.Locator.NavigationService.CurrentPage;

        /// <summary>
        /// Looks up the resource string for the key and compares it to each button's text ignoring
        /// case, so an upper-cased caption still matches.
        /// </summary>
        static void Click(Element root, string key) =>
            Ui(() => Find<Button>(root, b => string.Equals(b.Text, AppResources.ResourceManager.GetString(key), StringComparison.OrdinalIgnoreCase)).SendClicked());

        /// <summary>
        /// Only the first TapGestureRecognizer fires; a view without one makes First throw.
        /// </summary>
        static void Tap(Xamarin.Forms.View view) => Ui(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view));

        /// <summary>
        /// Valid only when signed in, since MainPage must then be the master-detail page.
        /// </summary>
        static MenuViewModel Menu(ClientApp app) => (MenuViewModel)((MasterDetailPage)app.MainPage).Master.BindingContext;

        /// <summary>
        /// Matches by reference to the Next command of the page's BaseOrderViewModel, so it works
        /// whatever the button's text.
        /// </summary>
        static void Next(Page page) => Ui(() => Find<Button>(page, b => b.Command is Command c && c == ((BaseOrderViewModel)page.BindingContext).Next).SendClicked());

        /// <summary>Signs in, starts the app on the new-order page and goes through extras and address to the time slots of the first day with any.</summary>
        static CreateOrderViewModel ToTimeSlots(int rooms, Action<CreateOrderViewModel> extras = null)
        {
            SignIn();
            StartApp();
            // Signed in, the app opens on the order MainPage bound to a CreateOrderViewModel.
            var vm = Assert.IsType<CreateOrderViewModel>(Assert.IsType<MainPage>(Current).BindingContext);
            Ui(() => vm.MainService.RoomsCount = rooms);
            Next(Current);
            Assert.IsType<ExtraServicesPage>(Current);
            // The extras callback runs on the UI thread while the extra-services page is showing.
            Ui(() => extras?.Invoke(vm));
            Next(Current);
            Assert.IsType<View.Order.ProfileInfo>(Current);
            Next(Current);
            Assert.IsType<TimeSlotsPage>(Current);
            // Selects days 1 through 14 in turn and stops at the first one that leaves a slot
            // selected; the assertion after the loop fails when none of them does.
            for (var day = 1; vm.TimeSlots.SelectedTimeSlot == null && day < 15; day++)
                Ui(() => vm.TimeSlots.SelectDate.Execute(DateTime.Today.AddDays(day)));
            Assert.NotNull(vm.TimeSlots.SelectedTimeSlot);
            return vm;
        }

        /// <summary>
        /// Flattens the month groups into one list in display order.
        /// </summary>
        static List<OrdersListItemViewModel> Items(OrdersListViewModel list) => list.Orders.SelectMany(g => g).ToList();

        [Fact]
        public void Job04_SideMenu()
        {
            SignIn();
            var app = StartApp();
            var menu = Menu(app);
            var master = ((MasterDetailPage)app.MainPage).Master;
            // The first two labels in the menu tree are the customer's first and last names.
            Assert.Equal(new[] { "Иван", "Петров" }, Tree(master).OfType<Label>().Take(2).Select(l => l.Text));
            // Menu titles are the resource strings upper-cased, in profile, orders, FAQ order.
            Assert.Equal(new[] { AppResources.PersonalArea, AppResources.MyOrders, AppResources.FAQ }.Select(t => t.ToUpperInvariant()), menu.Items.Select(i => i.Title));

            var cells = Find<ListView>(master).TemplatedItems;
            var pages = new[] { typeof(ProfilePage), typeof(OrdersListPage), typeof(FAQPage) };
            // Tapping cell i must open pages[i]: profile, orders list, then FAQ.
            for (var i = 0; i < 3; i++)
            {
                Tap(((ViewCell)cells[i]).View);
                Assert.IsType(pages[i], Current);
            }
            Click(master, "NewOrder");
            Assert.IsType<CreateOrderViewModel>(Assert.IsType<MainPage>(Current).BindingContext);

            // Logging out from the menu replaces MainPage with the sign-in page and drops the key.
            Click(master, "LogOut");
            Assert.IsType<SignInPage>(app.MainPage);
            Assert.Null(ServiceApi.PrivateKey);
        }

        [Fact]
        public void Job05_CreateOrder()
        {
            SignIn();
            StartApp();
            var vm = (CreateOrderViewModel)Current.BindingContext;
            // base 30 + room 15 + bath 12; 1 + 1 + 0.5 hours, one cleaner
            Assert.Equal(57m, vm.TotalPrice);
            Assert.Equal(2.5m, vm.TotalTime);
            // six hours or more: two cleaners, half the time rounded up to an hour first
            Ui(() => vm.MainService.RoomsCount = 5);
            // 1 + 5 + 0.5 = 6.5 hours rounds up to 7, and halving it for two cleaners gives 3.5.
            Assert.Equal(3.5m, vm.TotalTime);
            Assert.Equal(2, vm.ExecutorsCount);
            // weekly: every unit × 0.85, cut to tenths: 25.5 + 5 × 12.7 + 10.2
            Ui(() => vm.MainService.RepeateEvery = RepeateEvery.EveryWeek);
            Assert.Equal(99.2m, vm.TotalPrice);
            Ui(() => vm.MainService.RepeateEvery = RepeateEvery.Once);

            vm = ToTimeSlots(2, o =>
            {
                // Two windows and the turbo option are added on the extras page, where the address
                // already holds the profile's city and house.
                var windows = o.ExtraServicesDictionary.Single(x => x.Alias == "vbr_add_windows");
                windows.Incriment.Execute(null);
                windows.Incriment.Execute(null);
                o.ExtraServicesDictionary.Single(x => x.Alias == "vbr_add_turbo").ToggleActive.Execute(null);
                Assert.Equal("Минск", o.UserAddress.City.Value);
                Assert.Equal("12", o.UserAddress.House.Value);
            });
            // 3.5 + 2 × 0.5 hours with turbo: two cleaners, 2.5 hours
            Assert.Equal(2, vm.TimeSlots.ExecutorsCount);
            // 2.5 hours × 3600000 ms gives 9000000 ms per slot.
            Assert.Equal(2.5 * 3600000, vm.TimeSlots.Duration);
            Assert.Equal(vm.BaseService.Guid, vm.TimeSlots.CategoryId);
            // Seven ids, one per task: base, two rooms, one bath, two windows and turbo, as
            // counted at the end of the test.
            Assert.Equal(7, vm.TimeSlots.ServisesIds.Length);
            var slot = vm.TimeSlots.SelectedTimeSlot;
            // The chosen slot has one executive for each of the two cleaners.
            Assert.Equal(2, slot.Executives.Count());

            Next(Current);
            Assert.IsType<YourOrderPage>(Current);
            // 84 for two rooms, a bath and two windows, as in Job17, plus the 10 that comes with
            // turbo switched on.
            Assert.Equal(84m + 10m, Find<OrderTotalFooterView>(Current).Price);
            // Next on the summary page places the order and opens the orders list.
            Next(Current);

            var list = Assert.IsType<OrdersListViewModel>(Assert.IsType<OrdersListPage>(Current).BindingContext);
            // The new order is found by the start time of the slot that was chosen.
            var item = Items(list).Single(i => i.StartDate == slot.Time);
            var order = Ui(() => ServiceApi.GetOrder(item.Guid));
            Assert.Equal(OrderStatus.Pending, order.Status);
            Assert.Equal(SourceType.Mobile, order.Source);
            Assert.Equal(2, order.ExecutorCount);
            Assert.Equal(94m, order.PaymentPrice);
            // The span from desired start to end equals the per-cleaner 2.5 hours, not the summed
            // time.
            Assert.Equal(2.5, (order.DesiredEndTime - order.DesiredStartTime).Value.TotalHours);
            // Flattens every service and its children to map each alias to a Guid, then counts the
            // order's tasks per service, giving 1, 2, 1, 2, 1.
            Assert.Equal(new[] { 1, 2, 1, 2, 1 }, new[] { "vbr_base_price", "vbr_sr_room", "vbr_sr_bthr", "vbr_add_windows", "vbr_add_turbo" }
                .Select(a => order.Tasks.Count(t => t.Service.Guid == vm.Services.SelectMany(s => s.Children.Append(s)).Single(s => s.Alias == a).Guid)));
        }

        [Fact]
        public void Job06_PromoCode()
        {
            // One room and one bath give a base total of 57; Next moves to the summary page that
            // holds the promo field.
            var vm = ToTimeSlots(1);
            Next(Current);
            var checking = new List<bool>();
            // Records each PromoChecking change, so a check must switch it on and then off, giving
            // true then false.
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(vm.PromoChecking)) checking.Add(vm.PromoChecking); };

            void Check(string code) => Ui(() => { vm.PromoCode = code; vm.PromoCheck.Execute(null); });
            Check("SALE10");
            // SALE10 cuts 10% from each unit: 30 → 27, 15 → 13.5, 12 → 10.8, 51.3 in all.
            Assert.Equal(27m + 13.5m + 10.8m, vm.TotalPrice);
            Assert.Equal(new[] { true, false }, checking);
            Check("MINUS5");
            // MINUS5 takes 5 off the whole order and shows it in the footer.
            Assert.Equal(57m - 5m, Find<OrderTotalFooterView>(Current).Price);
            // An unknown code clears the promo info and restores the full 57.
            Check("NOSUCH");
            Assert.Null(vm.PromocodeInfo);
            Assert.Equal(57m, vm.TotalPrice);

            // Going back returns to the slots page with the chosen slot still set.
            Ui(() => Application.Current.MainPage.SendBackButtonPressed());
            Assert.IsType<TimeSlotsPage>(Current);
            Assert.NotNull(vm.TimeSlots.SelectedTimeSlot);
        }

        [Fact]
        public void Job07_FavouriteExecutives()
        {
            var vm = ToTimeSlots(1);
            var slots = vm.TimeSlots;
            // The seeded customer has favourites, so the select-date hint is hidden.
            Assert.True(slots.IsUserHasFavoiteExecutives);
            Assert.False(Find<Label>(Current, l => l.Text == AppResources.SelectDateMessage).IsVisible);
            Ui(() => slots.ChooseFavoriteExecutive.Execute(null));
            Assert.NotNull(slots.FavoriteExecutives);
            // After the favourite mode starts, moving to the next day clears the selected slot and
            // lists exactly one favourite, Мария.
            Ui(() => slots.SelectDate.Execute(slots.SelectedDate.Value.AddDays(1)));
            var favourite = Assert.IsType<Contract.Response.FavoriteExecutive>(Assert.Single(slots.FavoriteExecutives.Cast<object>()));
            Assert.Equal("Мария", favourite.FirstName);
            Assert.Null(slots.SelectedTimeSlot);

            // Takes the last slot button in the favourite block; tapping it makes its Value the
            // selected slot and marks it selected.
            var button = Tree(Find<FavoriteExecutiveBlock>(Current)).OfType<SelectableButton>().Last();
            Tap(button);
            Assert.Same(button.Value, slots.SelectedTimeSlot);
            Assert.True(button.IsSelected);
            Assert.Equal(Maria, slots.Executive.Guid);

            // The first Next goes to the summary page, the second places the order and opens the
            // list.
            Next(Current);
            Next(Current);
            var list = (OrdersListViewModel)Current.BindingContext;
            var order = Ui(() => ServiceApi.GetOrder(Items(list).Single(i => i.StartDate == slots.SelectedTimeSlot.Time).Guid));
            // Every task of the placed order is assigned to Maria.
            Assert.All(order.Tasks, t => Assert.Equal(Maria, t.Executive.Guid));
        }

        [Fact]
        public void Job08_OrdersList()
        {
            SignIn();
            var app = StartApp();
            var baseGuid = Ui(() => ServiceApi.GetAllSevicesTree()).Single(s => s.Alias == Constants.VbrBasePriseAlias).Guid;
            // Adds 11 pending one-hour orders at 8:00 on days 4 to 14, each a single base task for
            // Maria; with the seeded order that makes 12 current ones.
            for (var day = 4; day < 15; day++)
            {
                var start = new DateTimeOffset(DateTime.Today.AddDays(day).AddHours(8)).ToUnixTimeMilliseconds();
                Assert.NotNull(Ui(() => ServiceApi.AddOrder(new OrderModelDto
                {
                    StartTimeUnixMs = start, OrderDurationMs = 3600000, Status = OrderStatus.Pending,
                    SubOrders = new List<SubOrders> { new SubOrders { Executor = new TasksExecutor { ExecutorId = Maria }, Tasks = new List<OrdersTask> { new OrdersTask { Service = new Service { ServiceId = baseGuid }, ScheduledOnUnixMs = start } } } }
                })));
            }
            // The second menu cell opens the orders list, which starts on current orders.
            Tap(((ViewCell)Find<ListView>(((MasterDetailPage)app.MainPage).Master).TemplatedItems[1]).View);
            var page = Assert.IsType<OrdersListPage>(Current);
            var vm = (OrdersListViewModel)page.BindingContext;
            var list = Find<ListView>(page);
            Assert.True(vm.IsCurrent);
            // The first page holds 10 of the 12 orders.
            Assert.Equal(10, Items(vm).Count);
            // Each group is named by its orders' month and year upper-cased, and no name repeats.
            Assert.All(vm.Orders, g => Assert.All(g, i => Assert.Equal(g.Name, i.StartDate.ToString("MMMM yyyy").ToUpper())));
            Assert.Equal(vm.Orders.Count, vm.Orders.Select(g => g.Name).Distinct().Count());

            // the next page comes when the last item appears, not before
            var cells = ((ITemplatedItemsList<Cell>)list.TemplatedItems).GetGroup(0);
            // A first cell appearing loads nothing more.
            Ui(() => list.SendCellAppearing(cells[0]));
            Assert.Equal(10, Items(vm).Count);
            var groups = (ITemplatedItemsList<Cell>)list.TemplatedItems;
            var lastGroup = groups.GetGroup(groups.Count - 1);
            // The last cell of the last group loads the remaining 2, giving 12 with no duplicates.
            Ui(() => list.SendCellAppearing(lastGroup[lastGroup.Count - 1]));
            Assert.Equal(12, Items(vm).Count);
            Assert.Equal(12, Items(vm).Select(i => i.Guid).Distinct().Count());

            // The finished tab shows the one completed seeded order.
            Tap(Find<SelectableButton>(page, b => b.Label == AppResources.ResourceManager.GetString("FinishedOrders")));
            Assert.False(vm.IsCurrent);
            Assert.Equal(OrderStatus.Completed, Assert.Single(Items(vm)).Status);

            Tap(Find<SelectableButton>(page, b => b.Label == AppResources.ResourceManager.GetString("CurrentOrders")));
            // Refreshing current orders starts again from the first page: 10 distinct items, not
            // 12 or a doubled list.
            Ui(() => list.RefreshCommand.Execute(null));
            Assert.Equal(10, Items(vm).Select(i => i.Guid).Distinct().Count());
            Assert.Equal(10, Items(vm).Count);
        }

        [Fact]
        public void Job09_OrderDetailsCancelAndEdit()
        {
            SignIn();
            var app = StartApp();
            // Answers for the three cancel alerts in turn: no, yes while the server is down, then
            // yes.
            var answers = new Queue<bool>(new[] { false, true, true });
            var subscriber = new object();
            // Answers every alert from the queue instead of showing it; Dequeue throws if a fourth
            // alert comes.
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (p, a) => a.SetResult(answers.Dequeue()));
            try
            {
                // Opens the orders list from the menu and then the details of the seeded order.
                OrderDetailsViewModel Open()
                {
                    Ui(() => Menu(app).Items[1].Command.Execute(null));
                    Ui(() => Items((OrdersListViewModel)Current.BindingContext).Single(i => i.Guid == ComingOrder).GetOrderDetails.Execute(null));
                    return Assert.IsType<OrderDetailsViewModel>(Assert.IsType<OrderDetailsPage>(Current).BindingContext);
                }

                var details = Open();
                // The seeded order starts at 11:00 three days ahead and ends at 14:00, as the
                // formatted label shows.
                var start = DateTime.Today.AddDays(3).AddHours(11);
                Assert.Equal(start, details.TimeRange.StartTime);
                Assert.StartsWith("11:00 — 14:00 / ", Tree(Current).OfType<Label>().First(l => l.FormattedText != null).FormattedText.ToString());
                Assert.Equal($"{AppResources.FlatCleaning} 1 {AppResources.RoomsSingleGenitive.ToLowerInvariant()}, 1 {AppResources.BathsSingleGenitive.ToLowerInvariant()}", details.MainServicesLine);
                // 57 for one room and one bath plus 10 for the single fridge extra.
                Assert.Equal(67m, details.TotalPrice);
                Assert.Equal("vbr_add_fridge", Assert.Single(details.ExtraServicesDictionary).Alias);
                Assert.Equal("vbr_add_fridge", ((ExtraServiceViewModel)Find<ReadOnlyExtraServiceCell>(Current).BindingContext).Alias);
                Assert.Equal("Елена", details.Executive.FirstName);
                Assert.True(details.IsEditable);

                // edit: two rooms, weekly (× 0.85): 25.5 + 2 × 12.7 + 10.2 + 8.5
                Click(Current, "EditOrder");
                var edit = Assert.IsType<EditOrderViewModel>(Assert.IsType<MainPage>(Current).BindingContext);
                // Editing preselects the slot whose executive schedule matches the order's start.
                Assert.Equal(new DateTimeOffset(start).ToUnixTimeMilliseconds(), edit.TimeSlots.SelectedTimeSlot.Executives.First().ScheduledOnUnixMs);
                Ui(() => edit.MainService.RoomsCount = 2);
                // Four Next presses lead from the main page past extras, address and slots to the
                // summary, keeping the original time.
                for (var i = 0; i < 4; i++)
                    Next(Current);
                Assert.Equal(start, edit.TimeSlots.SelectedTimeSlot.Time);
                // The last Next saves the edit and returns to the orders list.
                Next(Current);
                Assert.IsType<OrdersListPage>(Current);
                var order = Ui(() => ServiceApi.GetOrder(ComingOrder));
                Assert.Equal(69.6m, order.PaymentPrice);
                Assert.Equal(2, order.Tasks.Count(t => t.Service.Guid == edit.RoomsService.Guid));
                Assert.Equal(start, order.DesiredStartTime.Value.ToLocalTime());
                // Swaps each task's service for the full one from the tree, so a details view
                // model built from the fetched order shows its form.
                foreach (var task in order.Tasks)
                    task.Service = details.Services.SelectMany(s => s.Children.Append(s)).Single(s => s.Guid == task.Service.Guid);
                Assert.True(new OrderDetailsViewModel(order).IsFormVisible);

                // cancel: "no" keeps the order, "yes" with the server away too, "yes" cancels it and shows the list
                Open();
                // The first alert is answered no, so the details page stays.
                Click(Current, "CancelOrder");
                Assert.IsType<OrderDetailsPage>(Current);
                // With the server stopped the yes fails quietly: the page stays and no connection
                // popup opens.
                RestartServer(false);
                Click(Current, "CancelOrder");
                Assert.IsType<OrderDetailsPage>(Current);
                Assert.Empty(PopupNavigation.PopupStack);
                // The restart brings the seeded order back, and the third yes cancels it and shows
                // the list.
                RestartServer();
                Click(Current, "CancelOrder");
                var list = Assert.IsType<OrdersListViewModel>(Current.BindingContext);
                Assert.DoesNotContain(Items(list), i => i.Guid == ComingOrder);
                // The cancelled order moves to the finished tab with the Cancelled status.
                Ui(() => list.ShowFinished.Execute(null));
                Assert.Equal(OrderStatus.Cancelled, Items(list).Single(i => i.Guid == ComingOrder).Status);
                // An empty queue proves exactly three alerts were raised.
                Assert.Empty(answers);
            }
            finally
            {
                // Removes the alert handler even when an assertion fails, so it can't answer
                // alerts in later tests.
                MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            }
        }

        [Fact]
        public void Job10_Profile()
        {
            SignIn();
            var app = StartApp();
            Ui(() => Menu(app).Items[0].Command.Execute(null));
            var vm = Assert.IsType<ProfileViewModel>(Assert.IsType<ProfilePage>(Current).BindingContext);
            // The save button is found by its binding to the view model's Save command.
            var save = Find<Button>(Current, b => b.Command == vm.Save);
            Assert.Equal(new[] { "Иван", "Петров", "Минск", "улица Притыцкого", "12", "1", "45", "2", "5" },
                new[] { vm.FirstName, vm.LastName, vm.City, vm.Street, vm.House, vm.Housing, vm.Flat, vm.Entrance, vm.Floor }.Select(f => f.Value));
            // Save stays disabled while nothing differs from the loaded profile.
            Assert.False(save.IsEnabled);

            Ui(() => { vm.FirstName.Value = "Пётр"; vm.Flat.Value = "46"; });
            Assert.True(save.IsEnabled);
            // Лондон disables save and Гродно enables it again, so the city value decides whether
            // saving is allowed.
            Ui(() => vm.City.Value = "Лондон");
            Assert.False(save.IsEnabled);
            Ui(() => vm.City.Value = "Гродно");
            Assert.True(save.IsEnabled);

            Ui(() => save.SendClicked());
            var profile = Ui(() => ServiceApi.GetProfile());
            Assert.Equal("Пётр", profile.FirstName);
            // House, housing and flat are stored joined as 12-1-46, and the region comes back
            // filled in for the new city.
            Assert.Equal(("Гродно", "12-1-46", "Гродненская обл."), (profile.Address.City.Name, profile.Address.Line1, profile.Address.Region.Name));
            // After saving, the button disables again.
            Assert.False(save.IsEnabled);

            // an address with only a house number loads with the other parts empty
            Ui(() => ServiceApi.UpdateUserProfile(new CustomerCardInfoUpdate { Addresses = new[] { new AddressInfo { City = new CityInfo { Name = "Минск" }, Line1 = "7", Primary = true } } }));
            // Opening the profile again reloads it from the server into a new view model.
            Ui(() => Menu(app).Items[0].Command.Execute(null));
            vm = (ProfileViewModel)Current.BindingContext;
            Assert.Equal(new[] { "7", "", "" }, new[] { vm.House, vm.Flat, vm.Floor }.Select(f => f.Value));
        }

        [Fact]
        public void Job11_Faq()
        {
            SignIn();
            var app = StartApp();
            Ui(() => Menu(app).Items[2].Command.Execute(null));
            Assert.IsType<FAQViewModel>(Assert.IsType<FAQPage>(Current).BindingContext);
            // The FAQ page shows an HTML source, compared below with the embedded resource named
            // by TermsOfUseHtml.
            var html = Assert.IsType<HtmlWebViewSource>(Find<WebView>(Current).Source).Html;
            using var stream = typeof(ClientApp).Assembly.GetManifestResourceStream("Zalvadex.Mobile.Client.Resources." + AppResources.TermsOfUseHtml);
            // The page must show the resource text exactly.
            Assert.Equal(new System.IO.StreamReader(stream).ReadToEnd(), html);
            Assert.Contains("Как заказать уборку?", html);
        }

        [Fact]
        public void Job12_ConnectionError()
        {
            SignIn();
            var app = StartApp();
            // The server is stopped before the orders list opens, so the load fails.
            RestartServer(false);
            Ui(() => Menu(app).Items[1].Command.Execute(null));
            // The failure opens exactly one connection error popup and leaves the list empty.
            var dialog = Assert.IsType<InternetConnectionErrorDialog>(Assert.Single(PopupNavigation.PopupStack));
            var list = (OrdersListViewModel)Current.BindingContext;
            Assert.Empty(Items(list));

            RestartServer();
            // After the restart, the dialog's button closes it and reloads the list, which then
            // holds only the seeded order.
            Click(dialog, "InternetConnectionButton");
            Assert.Empty(PopupNavigation.PopupStack);
            Assert.Equal(ComingOrder, Assert.Single(Items(list)).Guid);

            // on the sign-in page closing the dialog is enough
            SignIn(false);
            app = StartApp();
            RestartServer(false);
            var signIn = (SignInViewModel)app.MainPage.BindingContext;
            // Signing in with the server stopped opens the same dialog.
            Ui(() => { signIn.PhoneNumber.Value = "+375 (29) 123-45-67"; signIn.Password.Value = Password; signIn.SignIn.Execute(null); });
            dialog = Assert.IsType<InternetConnectionErrorDialog>(Assert.Single(PopupNavigation.PopupStack));
            RestartServer();
            Click(dialog, "InternetConnectionButton");
            Assert.Empty(PopupNavigation.PopupStack);
            // Closing it leaves the app on the sign-in page.
            Assert.IsType<SignInPage>(app.MainPage);
        }
    }
}

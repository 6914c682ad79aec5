/*
 * Runs end-to-end checks against the in-process server from AppFixture: sign-in, registration with
 * an SMS pin, the unauthorized case, the locator's view models and the raw API client. Each test
 * first puts the shared settings into a known signed-in or signed-out state through SignIn, then
 * starts a new ClientApp and drives view models on the UI thread through Ui. Login events reach
 * the test through MessagingCenter. ServiceApi reads the client instance registered in SimpleIoc,
 * so the PrivateKey and UserGuid assertions check the session state that is held there.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xunit;
using Zalvadex.Mobile.ApiServer;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Client.Messages;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Client.View.SignIn;
using Zalvadex.Mobile.Client.ViewModel;
using Zalvadex.Mobile.Client.ViewModel.Menu;
using Zalvadex.Mobile.Client.ViewModel.SignIn;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Control.Resx;
using static Zalvadex.Mobile.Client.Tests.AppFixture;

namespace Zalvadex.Mobile.Client.Tests
{
    [Collection("app")]
    public class JobTests
    {
        /// <summary>
        /// Guids received with each login message; xUnit builds a new instance per test, so each
        /// test starts with an empty list.
        /// </summary>
        private readonly List<string> _loggedIn = new List<string>();

        public JobTests()
        {
            // The handler runs for every OnLoggenIn message sent while this instance is
            // subscribed, which lets Assert.Single prove that exactly one login happened.
            MessagingCenter.Subscribe<Application, string>(this, GlobalMessages.OnLoggenIn, (sender, guid) => _loggedIn.Add(guid));
        }

        [Fact]
        public void Job02_SignInWithPhoneAndPassword()
        {
            SignIn(false);
            var app = StartApp();
            // Signed out, the app must open on SignInPage; Assert.IsType also returns the cast
            // value, so the view model is reached in one line.
            var vm = Assert.IsType<SignInViewModel>(Assert.IsType<SignInPage>(app.MainPage).BindingContext);

            // A phone cut short after the operator code must flag a format error and keep the
            // sign-in command disabled even with a valid password.
            Ui(() => { vm.PhoneNumber.Value = "+375 (29) 12"; vm.Password.Value = Password; });
            Assert.True(vm.PhoneNumber.ShowFormatError);
            Assert.False(vm.SignIn.CanExecute(null));

            // With a fully formatted number the command enables, though the password is wrong.
            Ui(() => { vm.PhoneNumber.Value = "+375 (29) 123-45-67"; vm.Password.Value = "wrong"; });
            Assert.True(vm.SignIn.CanExecute(null));
            Ui(() => vm.SignIn.Execute(null));
            // A rejected login shows the resource message and stores no key.
            Assert.Equal(AppResources.IncorrectLoginOrPassword, vm.ErrorMessage);
            Assert.Null(ServiceApi.PrivateKey);

            Ui(() => { vm.Password.Value = Password; vm.SignIn.Execute(null); });
            // A successful login replaces MainPage with the master-detail page, whose menu shows
            // the seeded customer's first name.
            var menu = Assert.IsType<MenuViewModel>(Assert.IsType<ClientMasterDetailPage>(app.MainPage).Master.BindingContext);
            Assert.Equal("Иван", menu.FirstName);
            Assert.NotNull(ServiceApi.PrivateKey);
            // The single recorded login guid must equal the user guid kept by the client.
            Assert.Equal(ServiceApi.UserGuid, Assert.Single(_loggedIn));
        }

        [Fact]
        public void Job03_RegisterAndConfirmSmsCode()
        {
            SignIn(false);
            StartApp();
            var signIn = ClientApp.Locator.SignIn;
            // Init runs before the number is set; the register call returns the new customer whose
            // Guid is the verification key.
            Ui(() => { signIn.Init(); signIn.PhoneNumber = "+375 29 765-43-21"; });
            var customer = Ui(() => signIn.Register());
            Assert.NotNull(customer);
            // The server's SMS gateway keeps the last pin sent to the number in its digit-only
            // form.
            var pin = SmsGateway.LastPin("375297654321");

            var verify = ClientApp.Locator.SignInVerification;
            // Picks whichever of two codes differs from the real pin, so the first verification
            // must fail.
            Ui(() => { verify.Init(); verify.VerificationKey = customer.Guid; verify.VerificationCode = pin == "0000" ? "1111" : "0000"; });
            // A failed check returns false, sets an error message and leaves the client without a
            // key.
            Assert.False(Ui(() => verify.VerifyCode()));
            Assert.False(string.IsNullOrEmpty(verify.ErrorMessage));
            Assert.Null(ServiceApi.PrivateKey);

            Ui(() => verify.VerificationCode = pin);
            // The right pin signs the new customer in: the error clears and the key, user guid and
            // login message all match the registered guid.
            Assert.True(Ui(() => verify.VerifyCode()));
            Assert.Null(verify.ErrorMessage);
            Assert.Equal(customer.Guid, ServiceApi.UserGuid);
            Assert.NotNull(ServiceApi.PrivateKey);
            Assert.Equal(customer.Guid, Assert.Single(_loggedIn));
        }

        [Fact]
        public void Job13_UnauthorizedReturnsToSignIn()
        {
            SignIn();
            var app = StartApp();
            Assert.IsType<ClientMasterDetailPage>(app.MainPage);

            // Overwrites the session key with a different value; the profile call must then return
            // null, clear the key and send the app back to the sign-in page.
            ServiceApi.PrivateKey = "00000000000000000000000000000000";
            Assert.Null(Ui(() => ServiceApi.GetProfile()));
            Assert.Null(ServiceApi.PrivateKey);
            Assert.IsType<SignInViewModel>(Assert.IsType<SignInPage>(app.MainPage).BindingContext);
        }

        [Fact]
        public void Job17_EarlierViewModelsOfTheLocator()
        {
            SignIn();
            StartApp();
            var locator = ClientApp.Locator;
            var common = locator.Common;
            Ui(() => common.ResetOrder());
            // ResetOrder clears the shared order before the services load, so the prices below
            // start from the base order.
            Assert.True(Ui(() => common.LoadServices()));

            // base 30 + 2 rooms × 15 + 1 bath × 12; 1 + 2 × 1 + 0.5 hours
            Ui(() => common.RefreshPriceAndDuration(2, 1));
            // The compared precision is 6 decimal places.
            Assert.Equal(72, common.CleaningPrice, 6);
            Assert.Equal(3.5, common.CleaningDuration, 6);

            var windows = common.ExtraServices.First(s => s.Alias == "vbr_add_windows");
            // Each window adds 6: two give 72 + 12 = 84, which the slots view model shows as a
            // string, since both view models read the same order.
            Ui(() => { locator.ExtraServices.IncrementService(windows); locator.ExtraServices.IncrementService(windows); });
            Assert.Equal(2, locator.ExtraServices.GetServicesCount(windows));
            Assert.Equal("84", locator.Slots.CleaningPrice);
            Ui(() => locator.ExtraServices.DecrementService(windows));
            Assert.Equal("78", locator.ExtraServices.CleaningPrice);
            // Two decrements from one window give 72, not 66, so a decrement at zero changes
            // nothing; the later increment gives 3.5 + 0.5 = 4 hours.
            Ui(() => { locator.ExtraServices.DecrementService(windows); locator.ExtraServices.DecrementService(windows); });
            Assert.Equal("72", locator.ExtraServices.CleaningPrice);
            Ui(() => locator.ExtraServices.IncrementService(windows));
            Assert.Equal("4", locator.Slots.CleaningDuration);

            // weekly: every unit price × 0.91, cut to tenths: 27.3 + 2 × 13.6 + 10.9 + 5.4
            Ui(() => { common.Order.RepeateEvery = RepeateEvery.EveryWeek; common.RefreshPriceAndDuration(2, 1); });
            // The single window left from the increment above contributes the 5.4.
            Assert.Equal(70.8, common.CleaningPrice, 6);

            // Loading the profile also fills the menu's last name, so the two view models share
            // the loaded customer.
            Assert.True(Ui(() => locator.CustomerProfile.LoadCustomerProfile()));
            Assert.Equal("Иван", locator.CustomerProfile.FirstName);
            Assert.Equal("Петров", locator.Menu.CustomerLastName);

            var pages = new List<System.Type>();
            // Records each page type raised by the stack: one for the push, then one per pop, and
            // both pops land on the order MainPage.
            locator.PagesStack.CreatePage += (s, e) => pages.Add(e.PageType);
            locator.PagesStack.PushPage(typeof(SignInPage));
            locator.PagesStack.PopPage();
            locator.PagesStack.PopPage();
            Assert.Equal(new[] { typeof(SignInPage), typeof(View.Order.MainPage), typeof(View.Order.MainPage) }, pages);

            // LogOut returns true, drops the key and clears the phone number kept by the sign-in
            // view model.
            Assert.True(Ui(() => locator.Menu.LogOut()));
            Assert.Null(ServiceApi.PrivateKey);
            Assert.Null(locator.SignIn.PhoneNumber);
        }

        [Fact]
        public void Job18_ApiLibraryCalls()
        {
            SignIn(false);
            StartApp();
            var api = new ClientServiceApi();

            // A fresh client without a key gets null for the profile.
            Assert.Null(Ui(() => api.GetProfile()));
            var session = Ui(() => api.SignIn(new LoginInfo { UserName = Phone, PasswordSalt = Password }));
            // SignIn stores the session's PKey and user guid on the same client instance.
            Assert.Equal(session.PKey, api.PrivateKey);
            Assert.Equal(session.UserId.Guid, api.UserGuid);

            var tree = Ui(() => api.GetAllSevicesTree());
            // Single throws unless the services tree holds exactly one base-price service at its
            // top level.
            var baseService = tree.Single(s => s.Alias == Constants.VbrBasePriseAlias);
            Assert.Equal("Иван", Ui(() => api.GetProfile()).FirstName);

            // The seeded customer has two orders under the default query; the second call's first
            // order is then fetched by its Guid.
            Assert.Equal(2, Ui(() => api.GetOrders()).Count);
            var current = Ui(() => api.GetOrders(0, 1, 4));
            var order = Ui(() => api.GetOrder(current.Orders.First().Guid));
            Assert.Equal(current.Orders.First().Guid, order.Guid);

            // The general code reports a percent type, the customer's own code a value of 15, and
            // SPRING20 comes back null when looked up as a user code.
            Assert.Equal(PromocodeType.Percent, Ui(() => api.GetPromoCodeInfo("sale10")).TypeId);
            Assert.Equal(15, Ui(() => api.GetUserPromoCodeInfo("IVAN15")).Value);
            Assert.Null(Ui(() => api.GetUserPromoCodeInfo("SPRING20")));

            var tomorrow = System.DateTimeOffset.Now.Date.AddDays(1);
            // Asks for slots of the base service tomorrow between 8:00 and 22:00 local time, given
            // as Unix milliseconds.
            var slots = Ui(() => api.FindOrderSlots(new OrdersSlotsBindingModel
            {
                StartTimeIntervalUnixMs = new System.DateTimeOffset(tomorrow.AddHours(8)).ToUnixTimeMilliseconds(),
                EndTimeIntervalUnixMs = new System.DateTimeOffset(tomorrow.AddHours(22)).ToUnixTimeMilliseconds(),
                ServicesIds = new[] { baseService.Guid }
            }));
            Assert.NotEmpty(slots);
            // Passes the base service, an address, 3600000 (one hour in milliseconds) and the same
            // 8:00 to 22:00 window; at least one favourite must come back.
            Assert.NotEmpty(Ui(() => api.GetFavoriteExutives(baseService.Guid, "Беларусь, Минск, Ленина & Маркса, 5#2", 3600000,
                new System.DateTimeOffset(tomorrow.AddHours(8)).ToUnixTimeMilliseconds(), new System.DateTimeOffset(tomorrow.AddHours(22)).ToUnixTimeMilliseconds())));
            Assert.NotNull(Ui(() => api.GetAnyFavoriteExutive(baseService.Guid)));
        }
    }
}

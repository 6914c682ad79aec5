/*
 * Builds the Forms application and wires its global messages. The constructor registers
 * ClientServiceApi, creates the shared Locator and subscribes to messages that switch to sign-in,
 * show a connection-error dialog, register or unregister push notifications, and open an order. It
 * then chooses the first page: sign-in when no private key is stored, otherwise the master-detail
 * page. Every later assignment of MainPage goes through OnPropertyChanged, and lifecycle events
 * are rebroadcast as messages.
 */
using System.Linq;
using GalaSoft.MvvmLight.Ioc;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.Messages;
using Zalvadex.Mobile.Client.Services;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Client.View.Dialog;
using Zalvadex.Mobile.Client.View.OrderDetails;
using Zalvadex.Mobile.Client.View.SignIn;
using Zalvadex.Mobile.Client.ViewModel.OrderDetails;
using Zalvadex.Mobile.Client.ViewModel.SignIn;

namespace Zalvadex.Mobile.Client
{
    public partial class ClientApp : Application
    {
        /// <summary>
        /// Assigned once in the constructor. Other code reaches navigation and the API through this
        /// static.
        /// </summary>
        public static ClientAppLocator Locator { get; private set; }

        public static readonly Color BlueGrayColor = Color.FromHex("#546E7A");
        public static readonly Color LightGrayColor = Color.FromHex("#ECEFF1");
        public static readonly Color WhiteColor = Color.White;

        public ClientApp()
        {
            InitializeComponent();

            // This has to be registered before the PrivateKey check below resolves it from
            // SimpleIoc.
            SimpleIoc.Default.Register<ClientServiceApi>();
            Locator = new ClientAppLocator();

            MessagingCenter.Subscribe<Application>(this, GlobalMessages.Unauthorized, async sender =>
            {
                // If sign-in is already showing, repeated Unauthorized messages are ignored, so
                // sign-in pages do not replace each other.
                if (!(MainPage is SignInPage))
                    await Locator.NavigationService.SetModalRoot(await new SignInViewModel().PreparePage(typeof(SignInPage)));
            });
            // One connection error dialog at a time.
            MessagingCenter.Subscribe<Application>(this, GlobalMessages.ConnectFailure, async sender =>
            {
                if (!PopupNavigation.PopupStack.Any(p => p is InternetConnectionErrorDialog))
                    await Locator.NavigationService.ShowConnectionErrorDialog();
            });
            // DependencyService.Get can return null when no registrator is registered, and the
            // null-conditional then skips the call.
            MessagingCenter.Subscribe<Application, string>(this, GlobalMessages.OnLoggenIn, (sender, userGuid) =>
                DependencyService.Get<INotificationHubRegistrator>()?.Register(userGuid));
            MessagingCenter.Subscribe<Application>(this, GlobalMessages.OnLoggenOut, sender =>
                DependencyService.Get<INotificationHubRegistrator>()?.Unregister());
            // The order's details open over the current page when signed in.
            MessagingCenter.Subscribe<Application, OrderNotificationArguments>(this, GlobalMessages.OnOrderNotification, async (sender, args) =>
            {
                // When MainPage is not the master-detail page, for example during sign-in, the
                // notification is dropped.
                if (MainPage is MasterDetailPage)
                    await Locator.NavigationService.NavigateTo(await new OrderDetailsViewModel(args.OrderId).PreparePage(typeof(OrderDetailsPage)));
            });

            // A constructor cannot await, so .Result blocks until the sign-in page is prepared.
            if (SimpleIoc.Default.GetInstance<ClientServiceApi>().PrivateKey == null)
            {
                MainPage = new SignInViewModel().PreparePage(typeof(SignInPage)).Result;
            }
            else
            {
                // On a signed-in start, the push registration is checked against the stored user
                // guid.
                DependencyService.Get<INotificationHubRegistrator>()?.CheckRegistration(Locator.ClientServiceApi.UserGuid);
                MainPage = new ClientMasterDetailPage(null);
            }
        }

        /// <summary>
        /// The side menu loads the customer's names whenever the master-detail page is shown: at
        /// start when signed in and after sign-in.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // The base call runs first, so MainPage already holds the new page when it is tested.
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(MainPage) && MainPage is MasterDetailPage)
                MessagingCenter.Send<Application>(this, GlobalMessages.RefreshUserProfile);
        }

        protected override void OnResume()
        {
            // OnResume and OnSleep only broadcast messages, so their subscribers carry all of the
            // handling.
            MessagingCenter.Send<Application>(this, GlobalMessages.OnResume);
        }

        protected override void OnSleep()
        {
            MessagingCenter.Send<Application>(this, GlobalMessages.OnSleep);
        }
    }
}

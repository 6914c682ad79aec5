/*
 * Bridges Android and the Forms app. OnCreate initialises Forms, registers the Android
 * notification-hub and image services, loads ClientApp, and then passes the starting intent to
 * OpenOrder. Because the activity is single-task, a later intent reaches the running instance
 * through OnNewIntent and takes the same path. OpenOrder publishes any orderGuid extra as an
 * order-notification message, which ClientApp subscribes to in its constructor.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Zalvadex.Mobile.Client.Droid.Helpers;
using Zalvadex.Mobile.Client.Droid.Services;
using Zalvadex.Mobile.Client.Messages;
using Zalvadex.Mobile.Control.Helpers;

namespace Zalvadex.Mobile.Client.Droid
{
    /// <summary>
    /// Hosts the Forms app. An order guid in the starting intent (from a push notification) opens
    /// that order; a running instance gets it through OnNewIntent.
    /// </summary>
    [Activity(Label = "Zalvadex", Icon = "@drawable/nicon", Theme = "@style/MainTheme", LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Forms.Init has to run before the DependencyService registrations and
            // LoadApplication.
            Forms.Init(this, bundle);
            DependencyService.Register<Zalvadex.Mobile.Client.Services.INotificationHubRegistrator, NotificationHubRegistrator>();
            DependencyService.Register<IImageService, AndroidImageService>();
            LoadApplication(new ClientApp());
            // This runs after LoadApplication, so Application.Current exists and the ClientApp
            // constructor has already subscribed to OnOrderNotification.
            OpenOrder(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            OpenOrder(intent);
        }

        void OpenOrder(Intent intent)
        {
            // A null intent, no extras or a missing key all give null here, and nothing is sent.
            var orderGuid = intent?.Extras?.GetString("orderGuid");
            if (!string.IsNullOrEmpty(orderGuid))
                MessagingCenter.Send(Xamarin.Forms.Application.Current, GlobalMessages.OnOrderNotification, new OrderNotificationArguments { OrderId = orderGuid });
        }
    }
}

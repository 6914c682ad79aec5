/*
 * Drives the Android client in-process through the helpers imported from AppFixture (Ui, SignIn,
 * Password) and the objects ServiceApi, ActivitySystem and NotificationHub. Each test begins with
 * Launch, which sets the sign-in state and restarts the app, so no test relies on the screen an
 * earlier one left. Most steps that touch the app run inside Ui. The assertions then read back
 * what Android or the app shows: activities, pages and their view models, notifications, hub
 * registrations, renderer controls and decoded bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Widget;
using Newtonsoft.Json;
using SkiaSharp;
using WindowsAzure.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Zalvadex.Mobile.Client.Droid.Helpers;
using Zalvadex.Mobile.Client.Droid.Renderer;
using Zalvadex.Mobile.Client.Droid.Services;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Client.View.Controls;
using Zalvadex.Mobile.Client.View.Menu;
using Zalvadex.Mobile.Client.View.OrderDetails;
using Zalvadex.Mobile.Client.View.SignIn;
using Zalvadex.Mobile.Client.ViewModel.Menu;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Zalvadex.Mobile.Client.ViewModel.OrderDetails;
using Zalvadex.Mobile.Client.ViewModel.SignIn;
using Zalvadex.Mobile.Control.Resx;
using Zalvadex.Mobile.Control.View;
using static Zalvadex.Mobile.Client.Tests.AppFixture;
using ContentPage = Xamarin.Forms.ContentPage;
using Entry = Xamarin.Forms.Entry;
using ImageButton = Android.Widget.ImageButton;

namespace Zalvadex.Mobile.Client.Droid.Tests
{
    /// <summary>
    /// xUnit runs test classes of one collection one at a time, never in parallel. These tests
    /// share the running app, the activity list and the hub registrations, so they must not
    /// overlap.
    /// </summary>
    [Collection("app")]
    public class DroidJobTests
    {
        /// <summary>Signs the seeded customer in or out, then starts the app afresh from the launcher.</summary>
        static ClientApp Launch(bool signedIn)
        {
            // The sign-in state is set before the app is stopped, so the fresh launch starts from
            // it and shows either the sign-in page or the signed-in pages.
            SignIn(signedIn);
            // Force-stopping first clears the activities of earlier tests, which lets Job01 and
            // Job14 assert that exactly one activity exists.
            Ui(ActivitySystem.ForceStop);
            Ui(() => ActivitySystem.Launch(typeof(SplashActivity).Assembly));
            // The cast throws if the launch left anything other than a ClientApp as the current
            // Forms application.
            return (ClientApp)Xamarin.Forms.Application.Current;
        }

        /// <summary>
        /// This works only once signed in: on the sign-in page MainPage is not a MasterDetailPage
        /// and the cast throws.
        /// </summary>
        static Page CurrentDetailPage(ClientApp app) => ((NavigationPage)((MasterDetailPage)app.MainPage).Detail).CurrentPage;

        static NotificationManager Notifications => (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);

        /// <summary>
        /// Creates the native renderer, then lays it out and draws it at 1080 by 168. Code that
        /// renderers run during layout or drawing has therefore already run before the assertions
        /// read the control.
        /// </summary>
        static IVisualElementRenderer Render(VisualElement element)
        {
            var renderer = Platform.CreateRendererWithContext(element, Forms.Context);
            renderer.View.Layout(0, 0, 1080, 168);
            renderer.View.Draw(new Android.Graphics.Canvas(1080, 168));
            return renderer;
        }

        [Fact]
        public void Job01_LauncherStartsMainActivityWithTheApp()
        {
            var app = Launch(false);
            // Assert.Single fails if more than one activity is alive after the launch, for example
            // a second MainActivity.
            Assert.IsType<MainActivity>(Assert.Single(ActivitySystem.Activities));
            Assert.IsType<SignInViewModel>(Assert.IsType<SignInPage>(app.MainPage).BindingContext);

            // Launching a second time, signed in, gives the master-detail page, with the menu as
            // master and the order main page inside the detail navigation.
            app = Launch(true);
            var md = Assert.IsType<ClientMasterDetailPage>(app.MainPage);
            Assert.IsType<ClientMenuPage>(md.Master);
            Assert.IsType<View.Order.MainPage>(CurrentDetailPage(app));
        }

        [Fact]
        public void Job14_PushNotifications()
        {
            var app = Launch(false);
            // Removing any existing registration first means the Assert.Single below counts only
            // the registration that signing in makes.
            Ui(() => new NotificationHubRegistrator().Unregister());
            Assert.Empty(NotificationHub.Registrations);

            var signIn = (SignInViewModel)app.MainPage.BindingContext;
            // Signs in through the view model as the form would. The phone number keeps its
            // spaces, brackets and dashes.
            Ui(() => { signIn.PhoneNumber.Value = "+375 (29) 123-45-67"; signIn.Password.Value = Password; signIn.SignIn.Execute(null); });
            var guid = ServiceApi.UserGuid;
            Assert.Equal(new[] { guid }, Assert.Single(NotificationHub.Registrations).Tags);

            // Checking the registration with a different user's id leaves the single registration
            // still tagged with the signed-in user's guid.
            Ui(() => new NotificationHubRegistrator().CheckRegistration("someone-else"));
            Assert.Equal(new[] { guid }, Assert.Single(NotificationHub.Registrations).Tags);

            var order = Ui(() => ServiceApi.GetOrders()).First();
            // With this UTC time, on a device at UTC+3 the title below is "Z-42: 02.01.2030 13:30
            // ", including the trailing space.
            var when = new DateTime(2030, 1, 2, 10, 30, 0, DateTimeKind.Utc);
            var data = JsonConvert.SerializeObject(new { OrderId = order.Guid, InternalId = "Z-42", OrderStatus = order.Status, OrderDateTime = when });
            var before = Notifications.GetActiveNotifications().Length;
            // A message with no data extra posts nothing, so the count of active notifications
            // stays the same.
            Ui(() => Android.App.Application.Context.SendBroadcast(new Intent(Gcm.Client.Constants.INTENT_FROM_GCM_MESSAGE).PutExtra("type", "3").PutExtra("title", "t")));
            Assert.Equal(before, Notifications.GetActiveNotifications().Length);
            Ui(() => Android.App.Application.Context.SendBroadcast(new Intent(Gcm.Client.Constants.INTENT_FROM_GCM_MESSAGE).PutExtra("type", "3").PutExtra("title", "t").PutExtra("data", data)));
            var posted = Notifications.GetActiveNotifications().Last().Notification;
            Assert.Equal("Z-42: " + when.ToLocalTime().ToString("dd.MM.yyyy H:mm "), posted.Extras.GetString(Notification.ExtraTitle));
            Assert.Equal(AppResources.NotificationTaskCanceled, posted.Extras.GetString(Notification.ExtraText));

            Ui(() => posted.ContentIntent.Send());
            var details = Assert.IsType<OrderDetailsPage>(CurrentDetailPage(app));
            var shown = (OrderDetailsViewModel)details.BindingContext;
            Assert.True(shown.IsFormVisible);
            // The page shows the stored order's InternalId in upper case, not the "Z-42" from the
            // payload. The details therefore come from the order found by OrderId.
            Assert.Equal(order.InternalId.ToUpperInvariant(), shown.InternalId);
            // Opening the notification reuses the running MainActivity instead of starting
            // another.
            Assert.IsType<MainActivity>(Assert.Single(ActivitySystem.Activities));

            var menu = (MenuViewModel)((MasterDetailPage)app.MainPage).Master.BindingContext;
            // Logging out returns to the sign-in page and removes the hub registration.
            Ui(() => menu.LogOut.Execute(null));
            Assert.IsType<SignInPage>(app.MainPage);
            Assert.Empty(NotificationHub.Registrations);

            // a token refresh reaching a process where Register has not run tags the kept user
            SignIn();
            Ui(() => Android.App.Application.Context.SendBroadcast(new Intent(Gcm.Client.Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK).PutExtra(Gcm.Client.Constants.EXTRA_REGISTRATION_ID, "refreshed")));
            Assert.Equal(new[] { ServiceApi.UserGuid }, Assert.Single(NotificationHub.Registrations).Tags);
        }

        [Fact]
        public void Job15_RenderersAndNativeRatingView()
        {
            Launch(false);
            Ui(() =>
            {
                // The entry renderer turns off keyboard suggestions and sets the top padding to
                // zero.
                var entry = (NoBorderEntryRenderer)Render(new Entry { BackgroundColor = Color.White });
                Assert.True(entry.Control.InputType.HasFlag(InputTypes.TextFlagNoSuggestions));
                Assert.Equal(0, entry.Control.PaddingTop);

                var label = (ExtendedLabelRenderer)Render(new ExtendedLabel { Text = "x", FontSize = 20, IsUnderline = true, IsStrikeThrough = true });
                Assert.Equal(20, label.Control.TextSize);
                // HasFlag with both flags combined passes only when underline and strike-through
                // are both set.
                Assert.True(label.Control.PaintFlags.HasFlag(Android.Graphics.PaintFlags.UnderlineText | Android.Graphics.PaintFlags.StrikeThruText));

                var button = (ButtonClickColorRenderer)Render(new ButtonClickColor { Text = "b", TapColor = Color.Red, BackgroundColor = Color.Blue });
                // The tap colour gives the button a StateListDrawable with exactly two states.
                Assert.Equal(2, Assert.IsType<StateListDrawable>(button.Control.Background).States.Count);

                var corners = (ContentViewRoundedCornersRenderer)Render(new ContentViewRoundedCorners { CornerRadius = 8 });
                Assert.Equal(8, Assert.IsType<GradientDrawable>(corners.Background).CornerRadius);

                Assert.IsType<CounterControlRenderer>(Render(new CounterControl()));
                Assert.IsType<RoundedCornerFrameRenderer>(Render(new RoundedCornerFrame { CornerRadius = 5 }));

                // Four stars at value 2. Below, 3.5 set on the native control reaches the Forms
                // view and raises ValueChanged once, and 1 set on the Forms view reaches the
                // native control.
                var rating = new RatingView { ItemCount = 4, Value = 2 };
                var changed = new List<double>();
                rating.ValueChanged += (sender, e) => changed.Add(e.Value);
                var native = ((RatingViewRenderer)Render(rating)).Control;
                Assert.Equal(4, native.ChildCount);
                Assert.Equal(2, native.Value);
                native.Value = 3.5;
                Assert.Equal(3.5, rating.Value);
                Assert.Equal(new[] { 3.5 }, changed);
                rating.Value = 1;
                Assert.Equal(1, native.Value);
                // Only FillColor is read back after setting both star colours.
                var star = (Views.RatingViewItem)native.GetChildAt(0);
                star.FillColor = new Android.Graphics.Color(255, 0, 0);
                star.StrokeColor = new Android.Graphics.Color(0, 0, 255);
                Assert.Equal(new Android.Graphics.Color(255, 0, 0), star.FillColor);
            });

            // Created outside Ui, with the renderer and icon kept in outer variables, so the push
            // after this block can be checked against the same toolbar button.
            var navigationPage = new ClientNavigationPage(new ContentPage());
            ClientNavigationRenderer navigation = null;
            ImageButton icon = null;
            Ui(() =>
            {
                navigation = (ClientNavigationRenderer)Render(navigationPage);
                var toolbar = navigation.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.action_bar);
                icon = (ImageButton)toolbar.GetChildAt(0);
                // With only the root page, the first toolbar child is an ImageButton showing
                // ic_return, sized to half the toolbar height.
                Assert.Equal(Resource.Drawable.ic_return, icon.Drawable.ResourceId);
                Assert.Equal(toolbar.Height / 2, icon.LayoutParameters.Height);
            });
            Android.App.MainThread.Run(() => navigationPage.PushAsync(new ContentPage()));
            Assert.Equal(2, navigationPage.Navigation.NavigationStack.Count);
            // The layout runs again before the icon is read. After the push the icon is expected
            // to be ic_launcher_back_auth with a colour filter.
            Ui(() => navigation.Layout(0, 0, 1080, 168));
            Assert.Equal(Resource.Drawable.ic_launcher_back_auth, icon.Drawable.ResourceId);
            Assert.NotNull(icon.Drawable.ColorFilter);
        }

        [Fact]
        public void Job16_ServiceIconsSplitIntoHalves()
        {
            Launch(false);
            byte[] icon;
            // An 8 by 4 PNG whose left four columns are red and right four are blue.
            using (var bitmap = new SKBitmap(8, 4))
            {
                for (int x = 0; x < 8; x++)
                    for (int y = 0; y < 4; y++)
                        bitmap.SetPixel(x, y, x < 4 ? SKColors.Red : SKColors.Blue);
                icon = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
            // Splitting into 2 gives two images 4 pixels wide each, the first red and the second
            // blue.
            var halves = new AndroidImageService().SplitByteArrayImage(icon, 2).Select(SKBitmap.Decode).ToList();
            Assert.Equal(new[] { 4, 4 }, halves.Select(h => h.Width));
            Assert.Equal(new[] { SKColors.Red, SKColors.Blue }, halves.Select(h => h.GetPixel(0, 0)));

            // Decodes the view model's image stream and returns its top-left pixel, which tells
            // which half of the icon is shown.
            SKColor Shown(ExtraServiceViewModel vm)
            {
                var source = (StreamImageSource)vm.Image;
                return SKBitmap.Decode(source.Stream(CancellationToken.None).Result).GetPixel(0, 0);
            }
            ExtraServiceViewModel service = null;
            // A countable service in edit mode with a count of zero shows the left, red half. At
            // count 1 it shows the right, blue half.
            Ui(() => service = new ExtraServiceViewModel { Icon = Convert.ToBase64String(icon), Countable = true, Mode = ExtraServiceMode.Edit });
            Assert.Equal(SKColors.Red, Shown(service));
            Ui(() => service.Count = 1);
            Assert.Equal(SKColors.Blue, Shown(service));
        }
    }
}

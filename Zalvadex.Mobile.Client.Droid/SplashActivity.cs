using Android.App;
using Android.Content;
using Android.OS;

namespace Zalvadex.Mobile.Client.Droid
{
    /// <summary>
    /// The launcher activity (a notification opens it too): starts MainActivity with its own
    /// extras and closes.
    /// </summary>
    [Activity(Label = "Zalvadex", Icon = "@drawable/nicon", Theme = "@style/SplashTheme", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var intent = new Intent(this, typeof(MainActivity));
            if (Intent.Extras != null)
                intent.PutExtras(Intent.Extras);
            StartActivity(intent);
            Finish();
        }
    }
}

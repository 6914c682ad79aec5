namespace Zalvadex.Mobile.Client.Droid
{
    /// <summary>
    /// The resource ids the code names (what the Android build generates from Resources/; the
    /// toolbar id is the support library's).
    /// </summary>
    public partial class Resource
    {
        public partial class Id
        {
            public const int action_bar = Android.Support.V7.AppCompat.Resource.Id.action_bar;
        }

        public partial class Drawable
        {
            public const int ic_launcher_back_auth = 0x7f020001;
            public const int ic_return = 0x7f020002;
            public const int nicon = 0x7f020003;
            public const int nicon_tr = 0x7f020004;
        }
    }
}

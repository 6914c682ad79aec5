using Rg.Plugins.Popup.Pages;

namespace Zalvadex.Mobile.Client.View
{
    /// <summary>
    /// Base of the app's own popups; while one is shown, YourOrderPage leaves its navigation alone.
    /// </summary>
    public class BasePopupPage : PopupPage
    {
    }
}

// Stands in for Rg.Plugins.Popup's PopupPage (the library is not served): a page shown above the
// current page through PopupNavigation.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

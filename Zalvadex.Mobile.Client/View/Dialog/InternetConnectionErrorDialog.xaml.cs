/*
 * Shows an internet connection error popup bound to a caller-supplied context, and keeps it open
 * when the back button is pressed.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Dialog
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InternetConnectionErrorDialog : PopupPage
    {
		public InternetConnectionErrorDialog(object context)
		{
            BindingContext = context;
			InitializeComponent ();
            
        }

        protected override bool OnBackButtonPressed()
        {
            
            // Returning true marks the press as handled, so the popup is not dismissed.
            return true;
        }
    }
}

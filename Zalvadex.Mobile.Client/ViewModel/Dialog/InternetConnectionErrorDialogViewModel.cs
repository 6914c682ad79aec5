/*
 * View model for the dialog shown when the connection is lost. Its Check command waits until the
 * device reports a connection, then closes the popup and reloads the page underneath.
 */
using System;
using System.Windows.Input;
using Plugin.Connectivity;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.View.Order;
using Zalvadex.Mobile.Client.View.SignIn;
using Xamarin.Forms;
using Zalvadex.Mobile.Client.ViewModel.Order;

namespace Zalvadex.Mobile.Client.ViewModel.Dialog
{
    public class InternetConnectionErrorDialogViewModel : BaseViewModel
    {
        public InternetConnectionErrorDialogViewModel()
        {
            Check = new Command(async () =>
            {
                // While the device is still offline the command does nothing, and the dialog stays
                // open.
                if (!CrossConnectivity.Current.IsConnected)
                    return;

                await ClientApp.Locator.NavigationService.PopRGPopup(false);
                // The sign-in screen has no menu or page model to refresh, so closing the popup is
                // enough there.
                if (Application.Current.MainPage is SignInPage)
                    return;

                ClientApp.Locator.NavigationService.HideMenu();
                // Re-running OnAppearing lets the current page load its data again. A page whose
                // binding context is not a BasePageViewModel is replaced by a new order-creation
                // page.
                var pageViewModel = ClientApp.Locator.NavigationService.CurrentPage.BindingContext as BasePageViewModel;
                if (pageViewModel != null)
                    await pageViewModel.OnAppearing();
                else
                    await ClientApp.Locator.NavigationService.ChangeMainPageTo(await new CreateOrderViewModel().PreparePage<CreateOrderViewModel>(typeof(MainPage)), true);
            });
        }

        private ICommand _check;
        public ICommand Check
        {
            get { return _check; }
            set
            {
                if (object.Equals(_check, value)) return;
                _check = value;
                OnPropertyChanged("Check");
            }
        }
    }
}

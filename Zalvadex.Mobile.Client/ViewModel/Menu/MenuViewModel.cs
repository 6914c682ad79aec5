/*
 * View model for the side menu, exposing the navigation entries, the log-out and new-order
 * commands, and the user's name and avatar. The profile fields are filled by InitProfile, which
 * runs each time a RefreshUserProfile message is sent with the Application as sender. Navigation
 * goes through ClientApp.Locator.NavigationService and replaces the main page with a freshly
 * prepared page and view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.View.Profile;
using Zalvadex.Mobile.Client.View.SignIn;
using Zalvadex.Mobile.Client.ViewModel.FAQ;
using Zalvadex.Mobile.Client.ViewModel.OrdersList;
using Zalvadex.Mobile.Client.ViewModel.Profile;
using Zalvadex.Mobile.Client.ViewModel.SignIn;
using Zalvadex.Mobile.Control.Resx;
using Zalvadex.Mobile.Client.Messages;
using Zalvadex.Mobile.Client.Models;
using Zalvadex.Mobile.Client.Services;
using Zalvadex.Mobile.Client.View.FAQ;
using Zalvadex.Mobile.Client.View.Menu;
using Zalvadex.Mobile.Client.View.OrdersList;
using Zalvadex.Mobile.Client.ViewModel.Dialog;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Page = Xamarin.Forms.Page;

namespace Zalvadex.Mobile.Client.ViewModel.Menu
{
    public class MenuViewModel : BasePageViewModel
    {
        public MenuViewModel()
        {
            LogOut = new Xamarin.Forms.Command(async () => await LogOutCommand());
            NewOrder = new Xamarin.Forms.Command(async ()=> await NewOrderCommand());
            // Profile data is not loaded here. Until a RefreshUserProfile message arrives, the
            // name and avatar stay empty.
            Xamarin.Forms.MessagingCenter.Subscribe<Xamarin.Forms.Application>(this, GlobalMessages.RefreshUserProfile, async sender => await InitProfile());

            InitializeMenuItems();
        }

        /// <summary>
        /// Removes the message subscription made in the constructor when the object is finalized.
        /// </summary>
        ~ MenuViewModel()
        {
            Xamarin.Forms.MessagingCenter.Unsubscribe<Xamarin.Forms.Application>(this, GlobalMessages.RefreshUserProfile);
        }

        /// <summary>
        /// Builds three entries: profile, order list and FAQ, with titles upper-cased invariantly.
        /// Each command creates a new view model and page, then swaps it in as the main page.
        /// </summary>
        private void InitializeMenuItems()
        {
            Items = new List<MenuItemViewModel>
            {
                new MenuItemViewModel { Title = AppResources.PersonalArea.ToUpperInvariant(), Command = new Xamarin.Forms.Command(async () => { await ClientApp.Locator.NavigationService.ChangeMainPageTo(await new ProfileViewModel().PreparePage<ProfileViewModel>(typeof(ProfilePage)), true);})},
                new MenuItemViewModel { Title = AppResources.MyOrders.ToUpperInvariant(), Command = new Xamarin.Forms.Command(async () => { await ClientApp.Locator.NavigationService.ChangeMainPageTo(await new OrdersListViewModel().PreparePage<OrdersListViewModel>(typeof(OrdersListPage)), true); })},
                new MenuItemViewModel { Title = AppResources.FAQ.ToUpperInvariant(), Command = new Xamarin.Forms.Command(async () => { await ClientApp.Locator.NavigationService.ChangeMainPageTo(await new FAQViewModel().PreparePage<FAQViewModel>(typeof (FAQPage)), true); })},
            };
        }

        #region Commands

        private async void GoToPage(Type targetType)
        {
            var instance = (Page)Activator.CreateInstance(targetType);
            await ClientApp.Locator.NavigationService.ChangeMainPageTo(instance, true);
        }

        /// <summary>
        /// The server sign-out is awaited before the sign-in page becomes the modal root. The
        /// OnLoggenOut message is sent only after that navigation finishes.
        /// </summary>
        private async Task LogOutCommand()
        {
            await ClientApp.Locator.ClientServiceApi.SignOut();

            await ClientApp.Locator.NavigationService.SetModalRoot(await new SignInViewModel().PreparePage<SignInViewModel>(typeof(SignInPage)));
            Xamarin.Forms.MessagingCenter.Send(Xamarin.Forms.Application.Current, Messages.GlobalMessages.OnLoggenOut);
        }

        /// <summary>
        /// Always builds a new CreateOrderViewModel rather than reusing an existing one.
        /// </summary>
        private async Task NewOrderCommand()
        {
            await ClientApp.Locator.NavigationService.ChangeMainPageTo(await new CreateOrderViewModel().PreparePage<CreateOrderViewModel>(typeof (View.Order.MainPage)), true);
        }
        #endregion

        #region Properties

        private List<MenuItemViewModel> _items;
        /// <summary>
        /// The list is set once in the constructor. Replacing the list raises Items, but changes
        /// made inside it raise no notification.
        /// </summary>
        public List<MenuItemViewModel> Items
        {
            get { return _items; }
            set
            {
                if (Equals(_items, value)) return;
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        private ICommand _logOut;
        public ICommand LogOut
        {
            get { return _logOut; }
            set
            {
                if (Equals(_logOut, value)) return;
                _logOut = value;
                OnPropertyChanged("LogOut");
            }
        }

        private ICommand _newOrder;
        public ICommand NewOrder
        {
            get { return _newOrder; }
            set
            {
                if (Equals(_newOrder, value)) return;
                _newOrder = value;
                OnPropertyChanged("NewOrder");
            }
        }

        #endregion

        /// <summary>
        /// Starts as an empty string, and InitProfile maps null profile values to empty strings, so
        /// InitProfile never stores null here.
        /// </summary>
        private string _avatar = String.Empty;
        public string Avatar
        {
            get { return _avatar; }
            set
            {
                if (string.Equals(_avatar, value, StringComparison.Ordinal)) return;
                _avatar = value;
                OnPropertyChanged("Avatar");
            }
        }

        private string _firstName = String.Empty;
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (string.Equals(_firstName, value, StringComparison.Ordinal)) return;
                _firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        private string _lastName = String.Empty;
        public string LastName
        {
            get { return _lastName; }
            set
            {
                if (string.Equals(_lastName, value, StringComparison.Ordinal)) return;
                _lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        private async Task InitProfile()
        {
            // Runs the fetch through InwokeWithLoading. A null profile leaves the current values
            // untouched.
            await InwokeWithLoading(async () =>
            {
                var profile = await ClientApp.Locator.ClientServiceApi.GetProfile();
                if(profile == null)
                    return;

                Avatar = profile.Avatar ?? string.Empty;
                FirstName = profile.FirstName ?? string.Empty;
                LastName = profile.LastName ?? string.Empty;
                // An empty first name replaces both names with the AppResources placeholders, even
                // when a non-empty last name was returned. For example, FirstName null and
                // LastName "X" end up as the two placeholder texts.
                if (string.IsNullOrEmpty(FirstName))
                {
                    FirstName = AppResources.FirstName;
                    LastName = AppResources.LastName;
                }
            });
        }
    }
}

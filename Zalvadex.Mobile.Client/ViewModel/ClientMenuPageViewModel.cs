/*
 * Holds the customer's display name for the menu and handles sign-out. The constructor seeds both
 * names with fixed text, and UpdateName later replaces them from
 * ClientApp.Locator.CustomerProfile. LogOut awaits the service's SignOut and then re-initialises
 * the sign-in and verification view models, so the next sign-in starts from a cleared state.
 */
using System;
using JetBrains.Annotations;
using System.Threading.Tasks;
using Zalvadex.Mobile.Client.Api.Service;


namespace Zalvadex.Mobile.Client.ViewModel
{
    public class ClientMenuPageViewModel : ClientApiViewModel
    {
        private string _customerFirstName;
        private string _customerLastName;

        public ClientMenuPageViewModel([NotNull] ClientServiceApi clientApi)
            : base(clientApi)
        {
            CustomerLastName = "Петров";
            CustomerFirstName = "Пётр";
        }

        /// <summary>
        /// Returns false if SignOut or either Init call throws, and the Init calls run only after
        /// SignOut has completed.
        /// </summary>
        public async Task<bool> LogOut()
        {
            try
            {
                await ClientService.SignOut();
                ClientApp.Locator.SignIn.Init();
                ClientApp.Locator.SignInVerification.Init();
            }
            catch (Exception e)
            {
                var c = e.Message;
                return false;
            }

            return true;
        }

        public string CustomerFirstName
        {
            get { return _customerFirstName; }
            private set
            {
                // Values that differ only in letter case count as equal, so nothing is stored or
                // raised for them; the last-name setter follows the same rule.
                if (string.Equals(_customerFirstName, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _customerFirstName = value;
                RaisePropertyChanged();
            }
        }

        public string CustomerLastName
        {
            get { return _customerLastName; }
            private set
            {
                if (string.Equals(_customerLastName, value, StringComparison.CurrentCultureIgnoreCase))
                    return;
                _customerLastName = value;
                RaisePropertyChanged();
            }
        }

        public void UpdateName()
        {
            CustomerFirstName = ClientApp.Locator.CustomerProfile.FirstName;
            CustomerLastName = ClientApp.Locator.CustomerProfile.LastName;
            // When both names are blank, the phone number with a leading '+' is shown in place of
            // the first name, and the last name stays blank.
            if (string.IsNullOrWhiteSpace(CustomerFirstName) && string.IsNullOrWhiteSpace(CustomerLastName))
            {
                CustomerFirstName = "+" + ClientApp.Locator.CustomerProfile.PhoneNumber;
            }
            // Both names are raised here even when nothing changed, because the setters skip
            // notification for values equal to the old ones ignoring case.
            RaisePropertyChanged("CustomerFirstName");
            RaisePropertyChanged("CustomerLastName");
        }
    }
}

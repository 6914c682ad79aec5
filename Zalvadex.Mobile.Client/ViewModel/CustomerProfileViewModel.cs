/*
 * Exposes the signed-in customer's profile for editing through one ProfileInfo object. That object
 * starts with only the user's Guid and is replaced by the server copy when LoadCustomerProfile
 * succeeds. The name, avatar, phone and email properties read and write that object directly and
 * raise change notifications only when the value differs. Name changes also refresh the name shown
 * by the shared menu view model. The class also picks a default payment card and offers a static
 * e-mail format check.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class CustomerProfileViewModel : ClientApiViewModel
    {
        #region private fields
        protected PaymentCardInfo[] _Cards;
        protected ProfileInfo _CustomerInfo = new ProfileInfo();
        protected PaymentCardInfo _DefaultCard;
        #endregion

        #region constructors

        public CustomerProfileViewModel(ClientServiceApi clientService)
            : base(clientService)
        {
            // Until a profile is loaded, the Guid is the only field that is filled in.
            _CustomerInfo.Guid = ClientService.UserGuid;
        }

        #endregion

        public async Task<bool> LoadCustomerProfile()
        {
            try
            {
                var cutomerInfo = await ClientService.GetProfile();
                // A null result keeps the current object; the menu name is refreshed either way,
                // and any exception from the request or the refresh returns false.
                if (cutomerInfo != null)
                    _CustomerInfo = cutomerInfo;
                ClientApp.Locator.Menu.UpdateName();
            }
            catch (Exception err)
            {
                var desc = err.Message;
                return false;
            }
            return true;
        }
        public async Task<bool> LoadCustomerCards()
        {
            return true;
        }
        public PaymentCardInfo DefaultCard
        {
            get
            {
                // A card set explicitly wins; otherwise the first card flagged IsDefault is
                // returned, or null when there are no cards or none is flagged. The fallback is
                // not stored, so it follows changes to Cards.
                if (_DefaultCard != null)
                    return _DefaultCard;
                if (_Cards != null)
                {
                    return Cards.FirstOrDefault(card => card.IsDefault);
                }
                return null;
            }
            set
            {
                if (Equals(_DefaultCard, value))
                    return;
                _DefaultCard = value;
                RaisePropertyChanged("DefaultCard");
            }
        }

        public async Task<bool> SaveCustomerProfile()
        {
            var res = true;
            try
            {
                ClientApp.Locator.Menu.UpdateName();
            }
            catch (Exception)
            {
                res = false;
            }
            return res;
        }

        public string FirstName
        {
            get
            {
                return _CustomerInfo.FirstName;
            }
            set
            {
                // Compares against the current value; on a change the menu's displayed name is
                // refreshed before the notification is raised.
                if (string.Equals(FirstName, value, StringComparison.Ordinal))
                    return;
                _CustomerInfo.FirstName = value;
                ClientApp.Locator.Menu.UpdateName();
                RaisePropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get
            {
                return _CustomerInfo.LastName;
            }
            set
            {
                if (string.Equals(LastName, value, StringComparison.Ordinal))
                    return;
                _CustomerInfo.LastName = value;
                ClientApp.Locator.Menu.UpdateName();
                RaisePropertyChanged("LastName");
            }
        }

        public string Avatar
        {
            get
            {
                // A blank avatar reads as the bundled icon name; because the setter compares
                // against this value, setting that icon name while the stored avatar is blank
                // changes nothing.
                return string.IsNullOrWhiteSpace(_CustomerInfo.Avatar) ? "executiveicon.png" : _CustomerInfo.Avatar;
            }
            set
            {
                if (string.Equals(Avatar, value, StringComparison.Ordinal))
                    return;
                _CustomerInfo.Avatar = value;
                RaisePropertyChanged("Avatar");
            }
        }

        public string PhoneNumber
        {
            get
            {
                return _CustomerInfo.Phone;
            }
            set
            {
                if (string.Equals(PhoneNumber, value, StringComparison.Ordinal))
                    return;
                _CustomerInfo.Phone = value;
                RaisePropertyChanged("PhoneNumber");
            }
        }

        public string Email
        {
            get
            {
                return _CustomerInfo.Email;
            }
            set
            {
                if (string.Equals(Email, value, StringComparison.Ordinal))
                    return;
                _CustomerInfo.Email = value;
                RaisePropertyChanged("Email");
            }
        }

        public static bool ValidateEmail(string email)
        {
            return Regex.IsMatch(email, "^.+@[a-zA-Z0-9-]+(\\.[a-zA-Z0-9-]+)*\\.[a-zA-Z]{2,}$", RegexOptions.IgnoreCase);
        }

        public PaymentCardInfo[] Cards
        {
            get
            {
                // Read-only here; it stays null until _Cards is assigned.
                return _Cards;
            }
        }
    }
}

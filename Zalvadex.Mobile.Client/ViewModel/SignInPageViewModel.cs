/*
 * Drives the phone-number step of sign-in. It keeps the entered number, its validity, a busy flag,
 * a logged-in flag and an error message as change-notifying properties. Init resets the form and
 * works out IsLoggedIn from the credentials the service already holds. Validity is phoneRegex
 * applied to the number after TrimNonNumber, and Register sends that trimmed number to the service
 * and records either success or a failure message.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils.Extensions;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class SignInPageViewModel : ClientApiViewModel
    {
        protected string _PhoneNumber;
        protected string _ErrorMessage;
        protected bool _IsBusy;
        protected bool _LoggedIn;
        /// <summary>
        /// Starts true, so until a check fails, the sign-in button depends only on a number having
        /// been entered.
        /// </summary>
        protected bool _IsPhoneValid = true;

        /// <summary>
        /// Matches text that ends in 375 followed by exactly nine digits, optionally preceded by
        /// '+'. For example, "375291234567" matches and "37529123456" does not.
        /// </summary>
        Regex phoneRegex = new Regex(@"\+?375\d{9}$");

        public SignInPageViewModel(
            ClientServiceApi clientApi)
            : base(clientApi)
        {
        }

        #region Methods

        public void Init()
        {
            PhoneNumber = null;
            ErrorMessage = null;
            IsBusy = false;
            // Counts as logged in only when the service holds both a UserGuid and a PrivateKey.
            IsLoggedIn = ClientService.UserGuid != null && ClientService.PrivateKey != null;
        }

        /// <summary>
        /// An empty trimmed number returns false without touching IsPhoneValid; otherwise the match
        /// result is stored in IsPhoneValid and returned.
        /// </summary>
        public bool ValidatePhone()
        {
            var phoneTrim = PhoneNumber.TrimNonNumber();

            if (string.IsNullOrEmpty(phoneTrim))
            {
                return false;
            }
            else
            {
                return IsPhoneValid = phoneRegex.Match(phoneTrim).Success;
            }
        }

        public async Task<Identity> Register()
        {
            Identity result = null;
            try
            {
                // An exception is caught and leaves result null, so the failure branch below sets
                // IsLoggedIn to false and ErrorMessage to the fixed failure text.
                result = await ClientService.Registration(PhoneNumber.TrimNonNumber());
            }
            catch (Exception e)
            {
                var msg = e.Message;
            }

            if (result != null)
            {
                IsLoggedIn = true;
                ErrorMessage = null;
            }
            else
            {
                IsLoggedIn = false;
                ErrorMessage = "Registration failed";
            }
            return result;
        }

        #endregion
        
        #region Props
        
        public bool IsPhoneValid
        {
            get { return _IsPhoneValid; }
            set
            {
                if (_IsPhoneValid == value)
                    return;

                Set(ref _IsPhoneValid, value);
                RaisePropertyChanged("IsSignInButtonEnabled");
                RaisePropertyChanged();
            }
        }
        
        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set
            {
                if (string.Equals(_PhoneNumber, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                Set(ref _PhoneNumber, value);

                // After a number has failed validation, each edit re-runs the regex, so the
                // invalid state clears as soon as the input matches. While the number is valid,
                // edits are not re-checked, so only ValidatePhone can mark it invalid.
                if (IsPhoneValid)
                {
                    RaisePropertyChanged("IsSignInButtonEnabled");
                }
                else
                {
                    IsPhoneValid = phoneRegex.Match(PhoneNumber.TrimNonNumber()).Success;
                }

                RaisePropertyChanged();
            }
        }

        public bool IsSignInButtonEnabled
        {
            // Enabled only when the number is flagged valid and is not blank.
            get { return IsPhoneValid && !string.IsNullOrWhiteSpace(_PhoneNumber); }
        }
        
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                if (_IsBusy == value)
                    return;

                Set(ref _IsBusy, value);

                RaisePropertyChanged();
            }
        }

        public bool IsLoggedIn
        {
            get { return _LoggedIn; }
            set
            {
                if (_LoggedIn == value)
                    return;

                Set(ref _LoggedIn, value);

                RaisePropertyChanged();
            }
        }

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set
            {
                if (string.Equals(_ErrorMessage, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                Set(ref _ErrorMessage, value);

                RaisePropertyChanged();
            }
        }
        #endregion
    }
}

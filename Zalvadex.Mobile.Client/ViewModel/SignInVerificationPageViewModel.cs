/*
 * Drives the verification-code step of sign-in. VerificationKey and VerificationCode are sent to
 * the service's SignIn, and the reply sets IsLoggedIn and ErrorMessage. Init clears the code, the
 * error and both flags so the view model can be reused. On success, a logged-in message carrying
 * the service's UserGuid is published through MessagingCenter for other listeners.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Client.Messages;
using Zalvadex.Mobile.Control.Resx;
using Zalvadex.Mobile.Contract.Response;
using Xamarin.Forms;


namespace Zalvadex.Mobile.Client.ViewModel
{
    public class SignInVerificationPageViewModel : ClientApiViewModel
    {
        protected string _VerificationCode;
        protected string _VerificationKey;
        protected string _ErrorMessage;
        protected bool _IsBusy;
        protected bool _LoggedIn;


        public SignInVerificationPageViewModel(ClientServiceApi clientApi)
            : base(clientApi)
        {
        }

        #region Methods

        /// <summary>
        /// Leaves VerificationKey unchanged, so a key set before the reset is kept.
        /// </summary>
        public void Init()
        {
            VerificationCode = null;
            ErrorMessage = null;
            IsBusy = false;
            IsLoggedIn = false;
        }

        public async Task<bool> VerifyCode()
        {
            // Cleared before the call, so IsLoggedIn stays false while the request is running and
            // after any failure.
            IsLoggedIn = false;

            ActivateAccountResponse result = null;
            try
            {
                // An exception leaves result null, and the check below handles that as a failed
                // activation.
                result = await ClientService.SignIn(VerificationKey, VerificationCode);
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }

            // Success needs a reply, a Successful code and a non-null private key on the account;
            // every other case sets an error message and returns false.
            if (result != null && result.Code == ResponseCode.Successful &&
                result.Result.Account.PrivateKey != null)
            {
                ErrorMessage = null;
                IsLoggedIn = true;
                // Sent from Application.Current with the service's UserGuid after the flags are
                // updated, so subscribers already see IsLoggedIn as true.
                MessagingCenter.Send(Application.Current, GlobalMessages.OnLoggenIn, ClientApp.Locator.ClientServiceApi.UserGuid);
            }
            else
            {
                // Prefers the server's message; the generic activation-failed text is used when
                // there is none, including after an exception.
                ErrorMessage = !string.IsNullOrEmpty(result?.ErrorMessage)
                    ? result.ErrorMessage
                    : AppResources.ActivationFailed;
                IsLoggedIn = false;
                return false;
            }
            return true;
        }

        #endregion
        #region Props
        
        public string VerificationCode
        {
            get { return _VerificationCode; }
            set
            {
                // A new code that differs only in letter case counts as unchanged.
                if (string.Equals(_VerificationCode, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                Set(ref _VerificationCode, value);
                // IsConfirmButtonEnabled is computed from the code, so it is raised on every
                // change to the code.
                RaisePropertyChanged("IsConfirmButtonEnabled");
                RaisePropertyChanged();
            }
        }

        public bool IsConfirmButtonEnabled
        {
            get { return !String.IsNullOrWhiteSpace(_VerificationCode); }
        }
        
        public string VerificationKey
        {
            get { return _VerificationKey; }
            set
            {
                if (string.Equals(_VerificationKey, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                // Assigned directly, while the other properties go through Set before raising.
                _VerificationKey = value;

                RaisePropertyChanged();
            }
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

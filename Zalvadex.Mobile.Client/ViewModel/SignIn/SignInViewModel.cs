/*
 * View model for a sign-in form with phone and password fields, each checked by its own validator,
 * and a command whose can-execute check reads IsValid. Editing either field clears the error text
 * and raises a change for IsValid. Running the command casts the form to LoginInfo and calls the
 * sign-in service inside InwokeWithLoading. On success it broadcasts a logged-in message and makes
 * a new master-detail page the modal root; otherwise it sets ErrorMessage.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Zalvadex.Mobile.Client.Messages;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Client.ViewModel.Controls;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Control.Resx;
using Zalvadex.Mobile.Utils.Extensions;
using Xamarin.Forms;
using Zalvadex.Mobile.Utils.Utils;

namespace Zalvadex.Mobile.Client.ViewModel.SignIn
{
    public class SignInViewModel : BasePageViewModel
    {
        private ICommand _signIn;
        public ICommand SignIn
        {
            get { return _signIn; }
            set
            {
                if (Equals(_signIn, value))
                {
                    return;
                }

                _signIn = value;
                OnPropertyChanged("SignIn");
            }
        }

        private IsDirtyFieldViewModel<string> _phoneNumber;

        public IsDirtyFieldViewModel<string> PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                if (Equals(_phoneNumber, value))
                {
                    return;
                }

                _phoneNumber = value;
                // IsValid is computed from this field, so replacing the field object also
                // announces IsValid.
                OnPropertyChanged("IsValid");
                OnPropertyChanged("PhoneNumber");
            }
        }

        private IsDirtyFieldViewModel<string> _password;

        public IsDirtyFieldViewModel<string> Password
        {
            get { return _password; }
            set
            {
                if (Equals(_password, value))
                {
                    return;
                }

                _password = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Password");
            }
        }

        private string _errorMessage;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (string.Equals(_errorMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Both fields must pass their validators; one invalid field makes the whole form invalid.
        /// </summary>
        public bool IsValid => Password.IsValid && PhoneNumber.IsValid;

        /// <summary>
        /// Builds the request from the current field values: the password value goes into
        /// PasswordSalt, and the phone value goes through TrimNonNumber before becoming UserName.
        /// </summary>
        public static explicit operator LoginInfo(SignInViewModel value)
        {
            return new LoginInfo
            {                
                PasswordSalt = value.Password.Value,
                UserName = value.PhoneNumber.Value.TrimNonNumber()
            };
        }

        public SignInViewModel()
        {
            SignIn = new Command(async () =>
            {
                await InwokeWithLoading(async () =>
                {                    
                    try
                    {
                        var response = await ClientApp.Locator.ClientServiceApi.SignIn((LoginInfo)this);
                        // The response is treated as a rejection when either PKey or UserId.Guid
                        // is null or empty. In that case no message is sent and no navigation
                        // happens.
                        if (string.IsNullOrEmpty(response.PKey) || string.IsNullOrEmpty(response.UserId.Guid))
                        {
                            ErrorMessage = AppResources.IncorrectLoginOrPassword;
                            return;
                        }

                        // The broadcast happens before navigation, with Application.Current as
                        // sender and the service's UserGuid as payload.
                        MessagingCenter.Send(Application.Current, GlobalMessages.OnLoggenIn, ClientApp.Locator.ClientServiceApi.UserGuid);
                        await ClientApp.Locator.NavigationService.SetModalRoot<ClientMasterDetailPage>(new ClientMasterDetailPage(null));
                    }
                    catch (Exception)
                    {
                        // Any exception from the call or from navigation shows the same text as a
                        // rejected login.
                        ErrorMessage = AppResources.IncorrectLoginOrPassword;
                    }
                });
            }, () => IsValid);

            // Both fields start as empty strings and get their validators in the initializer.
            PhoneNumber = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidatePhone
            };

            Password = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidatePassword  
            };

            // The handlers are attached after both fields are assigned, so they cover edits made
            // after construction.
            PhoneNumber.PropertyChanged += FormValuePropertyChanged;
            Password.PropertyChanged += FormValuePropertyChanged;
        }

        private void FormValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change to either field clears a previous sign-in error.
            ErrorMessage = string.Empty;
            OnPropertyChanged(nameof(IsValid));
        }
    }
}

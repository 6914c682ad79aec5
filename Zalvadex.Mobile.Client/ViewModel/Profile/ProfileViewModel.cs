/*
 * Backs the profile edit form. Each profile value is an IsDirtyFieldViewModel with its own
 * validator, and IsValid combines their dirty and valid flags. OnAppearing fetches the profile and
 * passes it to InitFromDto, which fills the fields and keeps the received CustomerCardInfo in
 * Model. The Save command turns the view model into a CustomerCardInfoUpdate through the explicit
 * operator, sends it, and reloads the profile when the reply is not null. Every field's
 * PropertyChanged is routed to a re-raise of IsValid, so bindings see validity change while the
 * user types.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Ioc;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Client.ViewModel.Controls;
using Zalvadex.Mobile.Control.Converter;
using Zalvadex.Mobile.Control.Resx;
using Zalvadex.Mobile.Utils.Extensions;
using Zalvadex.Mobile.Utils.Utils;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Profile
{
    public class ProfileViewModel : BasePageViewModel
    {
        private IsDirtyFieldViewModel<String> _lastName;
        private IsDirtyFieldViewModel<String> _firstName;
        private IsDirtyFieldViewModel<String> _email;
        private IsDirtyFieldViewModel<String> _phoneNumber;
        private IsDirtyFieldViewModel<String> _city;
        private IsDirtyFieldViewModel<String> _street;
        private IsDirtyFieldViewModel<String> _house;
        private IsDirtyFieldViewModel<String> _housing;
        private IsDirtyFieldViewModel<String> _entrance;
        private IsDirtyFieldViewModel<String> _floor;
        private IsDirtyFieldViewModel<String> _flat;
        /// <summary>
        /// Last profile received from the server; the conversion operator reads its Phones, so
        /// Model has to be set before a conversion runs.
        /// </summary>
        private CustomerCardInfo _model;
        private ICommand _saveCommand;

        public IsDirtyFieldViewModel<String> LastName
        {
            get { return _lastName; }
            set
            {
                // Replacing a field object also re-raises IsValid, because IsValid is computed
                // from the current field objects; every other field setter works the same way.
                if (Object.Equals(_lastName, value)) return;
                _lastName = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("LastName");
            }
        }

        public IsDirtyFieldViewModel<String> FirstName
        {
            get { return _firstName; }
            set
            {
                if (Object.Equals(_firstName, value)) return;
                _firstName = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("FirstName");
            }
        }

        public IsDirtyFieldViewModel<String> Email
        {
            get { return _email; }
            set
            {
                if (Object.Equals(_email, value)) return;
                _email = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Email");
            }
        }

        public IsDirtyFieldViewModel<String> PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                if (Object.Equals(_phoneNumber, value)) return;
                _phoneNumber = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("PhoneNumber");
            }
        }

        public IsDirtyFieldViewModel<String> City
        {
            get { return _city; }
            set
            {
                if (Object.Equals(_city, value)) return;
                _city = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("City");
            }
        }

        public IsDirtyFieldViewModel<String> Street
        {
            get { return _street; }
            set
            {
                if (Object.Equals(_street, value)) return;
                _street = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Street");
            }
        }

        public IsDirtyFieldViewModel<String> House
        {
            get { return _house; }
            set
            {
                if (Object.Equals(_house, value)) return;
                _house = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("House");
            }
        }

        public IsDirtyFieldViewModel<String> Housing
        {
            get { return _housing; }
            set
            {
                if (Object.Equals(_housing, value)) return;
                _housing = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Housing");
            }
        }

        public IsDirtyFieldViewModel<String> Entrance
        {
            get { return _entrance; }
            set
            {
                if (Object.Equals(_entrance, value)) return;
                _entrance = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Entrance");
            }
        }

        public IsDirtyFieldViewModel<String> Floor
        {
            get { return _floor; }
            set
            {
                if (Object.Equals(_floor, value)) return;
                _floor = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Floor");
            }
        }

        public IsDirtyFieldViewModel<String> Flat
        {
            get { return _flat; }
            set
            {
                if (Object.Equals(_flat, value)) return;
                _flat = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Flat");
            }
        }

        public bool IsValid
        {
            get
            {
                // True only when at least one field is dirty and every field is valid. When no
                // field is dirty the result is false whatever the values are. Once any field is
                // dirty, one failing field, for example Flat, is enough to make it false.
                return !(LastName.IsDirty == false &&
                FirstName.IsDirty == false &&
                City.IsDirty == false &&
                Email.IsDirty == false &&
                Street.IsDirty == false &&
                House.IsDirty == false &&
                Housing.IsDirty == false &&
                Entrance.IsDirty == false &&
                Floor.IsDirty == false &&
                Flat.IsDirty == false &&
                PhoneNumber.IsDirty == false) &&
                LastName.IsValid &&
                FirstName.IsValid &&
                City.IsValid &&
                Email.IsValid &&
                Street.IsValid &&
                House.IsValid &&
                Housing.IsValid &&
                Entrance.IsValid &&
                Floor.IsValid &&
                Flat.IsValid &&
                PhoneNumber.IsValid;
            }
        }

        public CustomerCardInfo Model
        {
            get { return _model; }
            set
            {
                if (Object.Equals(_model, value)) return;
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        #region Команды

        public ICommand Save
        {
            get { return _saveCommand; }
            private set
            {
                if (object.Equals(_saveCommand, value)) return;
                _saveCommand = value;
                OnPropertyChanged("Save");
            }
        }

        #endregion

        
        public ProfileViewModel()
        {
            InitFields();

            // Runs inside a loading dialog. A null reply from UpdateUserProfile leaves the form as
            // it is; otherwise the profile is fetched again so the fields show what the server
            // stored. The command's can-execute check is IsValid.
            Save = new Command(async () =>
            {
                await ClientApp.Locator.NavigationService.RunWithLoadingDialog(AppResources.Loading,
                    async () =>
                    {
                        var model = await ClientApp.Locator.ClientServiceApi.UpdateUserProfile((CustomerCardInfoUpdate)this);
                        if (model != null)
                        {
                            InitFromDto(await ClientApp.Locator.ClientServiceApi.GetProfile());
                        }
                    });
            }, () => IsValid);
        }
        
        /// <summary>
        /// The profile is fetched inside the same loading dialog every time the page appears, after
        /// the base OnAppearing has finished.
        /// </summary>
        public async override Task OnAppearing()
        {
            await base.OnAppearing();

            await ClientApp.Locator.NavigationService.RunWithLoadingDialog(AppResources.Loading, async () =>
            {
                InitFromDto(await ClientApp.Locator.ClientServiceApi.GetProfile());
            });
        }

        private void InitFields()
        {
            // Every field starts empty with its own validator; Entrance, Floor and Flat share
            // ValidateNumber.
            FirstName = new IsDirtyFieldViewModel<string>(string.Empty)
                { ValidateValue = Validation.ValidateFirstName };
            LastName = new IsDirtyFieldViewModel<string>(string.Empty)
                { ValidateValue = Validation.ValidateNotRequiredOnlyLetterString };
            // City accepts only a non-blank value that equals one of the SupportedCities keys
            // after trimming and ignoring case, which is the same comparison the conversion
            // operator uses to find the region.
            City = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = value => {
                    if (string.IsNullOrEmpty(value))
                        return false;
                    if (string.IsNullOrWhiteSpace(value))
                        return false;
                    if (Constants.SupportedCities.Keys.All(x => !x.ToLower().Equals(value.Trim().ToLower())))
                        return false;
                    return true;
                }
            };
            Street = new IsDirtyFieldViewModel<String>(string.Empty)
                { ValidateValue = Validation.ValidateCity };
            House = new IsDirtyFieldViewModel<string>(string.Empty)
                { ValidateValue = Validation.ValidateHouse };
            Housing = new IsDirtyFieldViewModel<String>(string.Empty)
                { ValidateValue = Validation.ValidateNotRequiredOnlyLetterOrNumbersString };
            Entrance = new IsDirtyFieldViewModel<string>(string.Empty)
                { ValidateValue = Validation.ValidateNumber };
            Floor = new IsDirtyFieldViewModel<string>(string.Empty)
                { ValidateValue = Validation.ValidateNumber };
            Flat = new IsDirtyFieldViewModel<string>(string.Empty)
                { ValidateValue = Validation.ValidateNumber };

            // Email and PhoneNumber are the only fields created with IsLocked set, and they still
            // count toward IsValid.
            Email = new IsDirtyFieldViewModel<String>(String.Empty)
                { IsLocked = true, ValidateValue = Validation.ValidateEmail };
            PhoneNumber = new IsDirtyFieldViewModel<String>(String.Empty)
                { IsLocked = true, ValidateValue = Validation.ValidatePhone };

            // IsValid is computed rather than stored, so without these handlers no field edit
            // would notify it.
            LastName.PropertyChanged += FormValuePropertyChanged;
            FirstName.PropertyChanged += FormValuePropertyChanged;
            PhoneNumber.PropertyChanged += FormValuePropertyChanged;
            Email.PropertyChanged += FormValuePropertyChanged;

            City.PropertyChanged += FormValuePropertyChanged;
            Street.PropertyChanged += FormValuePropertyChanged;
            House.PropertyChanged += FormValuePropertyChanged;
            Housing.PropertyChanged += FormValuePropertyChanged;
            Entrance.PropertyChanged += FormValuePropertyChanged;
            Floor.PropertyChanged += FormValuePropertyChanged;
            Flat.PropertyChanged += FormValuePropertyChanged;
        }

        /// <summary>
        /// Ignores which field and which property changed, and treats any change as one that may
        /// affect validity.
        /// </summary>
        void FormValuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("IsValid");
        }

        private void InitFromDto(CustomerCardInfo model)
        {
            // A null model leaves Model and every field as they were.
            if (model == null)
                return;

            Model = model;

            // Values are loaded through SetValueWithoutDirty rather than by assigning Value. A
            // null Phone or a null Address leaves those fields holding their previous values.
            FirstName.SetValueWithoutDirty(Model.FirstName);
            LastName.SetValueWithoutDirty(Model.LastName);
            Email.SetValueWithoutDirty(Model.Email);
            if (Model.Phone != null)
            {
                PhoneNumber.SetValueWithoutDirty(StringToPhoneConverter.ConvertToPhone(Model.Phone));
            }
            if (Model.Address != null)
            {
                // City and Street names come from nested objects that may be null, and in that
                // case the field receives null.
                City.SetValueWithoutDirty(Model.Address.City?.Name);
                Street.SetValueWithoutDirty(Model.Address.Street?.Name);
                // Line1 is expected as house-housing-flat and Line2 as entrance-floor, for example
                // "12-3-45" and "2-5"; a missing line or part leaves its fields empty.
                var addr1 = (Model.Address.Line1 ?? string.Empty).Split('-');
                var addr2 = (Model.Address.Line2 ?? string.Empty).Split('-');
                // Split always returns at least one element, so [0] exists even for an empty line,
                // and the later parts fall back to empty. For example, Line1 "12" gives House "12"
                // with Housing and Flat empty.
                House.SetValueWithoutDirty(addr1[0]);
                Housing.SetValueWithoutDirty(addr1.ElementAtOrDefault(1) ?? string.Empty);
                Flat.SetValueWithoutDirty(addr1.ElementAtOrDefault(2) ?? string.Empty);
                Entrance.SetValueWithoutDirty(addr2[0]);
                Floor.SetValueWithoutDirty(addr2.ElementAtOrDefault(1) ?? string.Empty);
            }
            // Raised once after every field is loaded, so IsValid is re-read against the new
            // values.
            OnPropertyChanged("IsValid");
        }

        /// <summary>
        /// Builds the update request from the current field values; Model must already be set,
        /// because Phones is taken from it.
        /// </summary>
        public static explicit operator CustomerCardInfoUpdate(ProfileViewModel value)
        {
            CustomerCardInfoUpdate updatedCardInfo = new CustomerCardInfoUpdate
            {
                FirstName = value.FirstName.Value,
                LastName = value.LastName.Value,
                Email = value.Email.Value,
                Phones = value.Model.Phones
            };
            if (updatedCardInfo.Phones != null)
            {
                // Only the first phone marked Primary gets the edited number, after TrimNonNumber;
                // any other phones are passed on as they came in Model.
                var primaryPhone = updatedCardInfo.Phones.Where(x => x.Primary).FirstOrDefault();
                if (primaryPhone != null)
                {
                    primaryPhone.Number = value.PhoneNumber.Value.TrimNonNumber();
                }
            }
            // Picks the SupportedCities key that equals the trimmed city ignoring case, so the
            // region lookup below uses the key's own spelling. With no match, it falls back to the
            // city value with FirstCharToUpper applied.
            var cityKey = Constants.SupportedCities.Keys
                              .FirstOrDefault(x => value.City.Value != null && x.ToLower().Equals(value.City.Value.Trim().ToLower()))
                          ?? value.City.Value.FirstCharToUpper();
            // Sends one primary address whose region name is the SupportedCities value for the
            // chosen key.
            updatedCardInfo.Addresses = new []{new AddressInfo()
            {
                // The city name keeps the user's text, not the matched key. Line1 and Line2 mirror
                // the parsing in InitFromDto: House "12", an empty Housing and Flat "45" give
                // "12--45", which splits back into the same three values.
                City = new CityInfo() {Name = value.City.Value},
                Street = new StreetInfo() {Name = value.Street.Value},
                Line1 = $"{value.House.Value}-{value.Housing.Value}-{value.Flat.Value}",
                Line2 = $"{value.Entrance.Value}-{value.Floor.Value}",
                Primary = true,
                Country = new CountryInfo {Name = Constants.Country},
                Region = new RegionInfo
                {
                    Name = Constants.SupportedCities[cityKey]
                }
            }};
            return updatedCardInfo;
        }
    }
}

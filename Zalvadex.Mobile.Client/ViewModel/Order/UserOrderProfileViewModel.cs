/*
 * A form model for a customer's name and delivery address, where each input is its own validated
 * field object. The constructor creates the fields with their validators and subscribes to each
 * one except Comment, so that any edit inside a field re-raises IsValid. The Init overloads fill
 * the fields from a PersonInfo and/or an AddressInfo. The explicit casts turn the form back into
 * AddressInfo and ProfileInfo. The five address parts are packed into two hyphen-joined lines by
 * the AddressInfo cast and split back apart by InitWithAddress, so both must keep the same layout.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Zalvadex.Mobile.Client.ViewModel.Controls;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils.Utils;
using Plugin.Connectivity;

namespace Zalvadex.Mobile.Client.ViewModel.Order
{
    public class UserOrderProfileViewModel : BasePageViewModel, IOrderAddress
    {
        private IsDirtyFieldViewModel<string> _city;
        private bool _save;
        private IsDirtyFieldViewModel<string> _comment;
        private IsDirtyFieldViewModel<string> _entrance;
        private IsDirtyFieldViewModel<string> _firstName;
        private IsDirtyFieldViewModel<string> _flat;
        private IsDirtyFieldViewModel<string> _floor;
        private IsDirtyFieldViewModel<string> _house;
        private IsDirtyFieldViewModel<string> _housing;
        private IsDirtyFieldViewModel<string> _lastName;
        private IsDirtyFieldViewModel<string> _street;
        /// <summary>
        /// The profile given to Init; the ProfileInfo cast copies its Phones, so it must be set
        /// before that cast is used.
        /// </summary>
        private PersonInfo _profile;

        public UserOrderProfileViewModel()
        {
            FirstName = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidateFirstName
            };

            LastName = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidateNotRequiredOnlyLetterString
            };

            // Accepts only a name that equals a key of Constants.SupportedCities, ignoring case
            // and leading or trailing whitespace, e.g. "  Springfield " becomes "springfield" and
            // matches a key "Springfield". Null and empty input fail the first check, and
            // whitespace-only input fails the second.
            City = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = s =>
                {
                    if (string.IsNullOrEmpty(s)) return false;
                    return !string.IsNullOrWhiteSpace(s) && Constants.SupportedCities
                        .Keys
                        .Any(x => x.ToLower().Equals(s.Trim().ToLower()));
                }
            };

            Street = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidateCity
            };

            House = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidateHouse
            };

            Housing = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidateNotRequiredOnlyLetterOrNumbersString
            };

            Entrance = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidateNumber
            };

            Floor = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidateNumber
            };

            Flat = new IsDirtyFieldViewModel<string>(string.Empty)
            {
                ValidateValue = Validation.ValidateNumber
            };

            // Every field except Comment is hooked here, because the property setters below fire
            // only when a whole field object is replaced, not when a field's value is edited.
            LastName.PropertyChanged += FormValuePropertyChanged;
            FirstName.PropertyChanged += FormValuePropertyChanged;
            City.PropertyChanged += FormValuePropertyChanged;
            Street.PropertyChanged += FormValuePropertyChanged;
            House.PropertyChanged += FormValuePropertyChanged;
            Housing.PropertyChanged += FormValuePropertyChanged;
            Entrance.PropertyChanged += FormValuePropertyChanged;
            Floor.PropertyChanged += FormValuePropertyChanged;
            Flat.PropertyChanged += FormValuePropertyChanged;
        }

        public IsDirtyFieldViewModel<string> City
        {
            get { return _city; }
            set
            {
                if (Equals(_city, value)) return;
                _city = value;
                // Replacing a field object can change overall validity, so IsValid is raised
                // together with the property itself.
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(City));
            }
        }

        public bool Save
        {
            get { return _save; }
            set
            {
                if (_save == value) return;
                _save = value;
                OnPropertyChanged(nameof(Save));
            }
        }

        public IsDirtyFieldViewModel<string> Comment
        {
            get { return _comment; }
            set
            {
                if (Equals(_comment, value)) return;
                _comment = value;
                OnPropertyChanged(nameof(Comment));
            }
        }

        public IsDirtyFieldViewModel<string> Entrance
        {
            get { return _entrance; }
            set
            {
                if (Equals(_entrance, value)) return;
                _entrance = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(Entrance));
            }
        }

        public IsDirtyFieldViewModel<string> FirstName
        {
            get { return _firstName; }
            set
            {
                if (Equals(_firstName, value)) return;
                _firstName = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(FirstName));
            }
        }

        public IsDirtyFieldViewModel<string> Flat
        {
            get { return _flat; }
            set
            {
                if (Equals(_flat, value)) return;
                _flat = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(Flat));
            }
        }

        public IsDirtyFieldViewModel<string> Floor
        {
            get { return _floor; }
            set
            {
                if (Equals(_floor, value)) return;
                _floor = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(Floor));
            }
        }

        public IsDirtyFieldViewModel<string> House
        {
            get { return _house; }
            set
            {
                if (Equals(_house, value)) return;
                _house = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(House));
            }
        }

        public IsDirtyFieldViewModel<string> Housing
        {
            get { return _housing; }
            set
            {
                if (Equals(_housing, value)) return;
                _housing = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(Housing));
            }
        }

        public IsDirtyFieldViewModel<string> LastName
        {
            get { return _lastName; }
            set
            {
                if (Equals(_lastName, value)) return;
                _lastName = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(LastName));
            }
        }

        public IsDirtyFieldViewModel<string> Street
        {
            get { return _street; }
            set
            {
                if (Equals(_street, value)) return;
                _street = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(Street));
            }
        }

        public PersonInfo Profile
        {
            get { return _profile; }
            set
            {
                if (Equals(_profile, value)) return;
                _profile = value;
                OnPropertyChanged(nameof(Profile));
            }
        }

        /// <summary>
        /// This is computed fresh on each read as the AND of the nine field flags; Comment and Save
        /// do not affect it.
        /// </summary>
        public bool IsValid =>
            LastName.IsValid &&
            FirstName.IsValid &&
            City.IsValid &&
            Street.IsValid &&
            House.IsValid &&
            Housing.IsValid &&
            Entrance.IsValid &&
            Floor.IsValid &&
            Flat.IsValid;

        private void FormValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsValid));
        }

        /// <summary>
        /// The region is found by removing all spaces and lowercasing both the SupportedCities keys
        /// and the entered city, so a key "New Town" and the input "new town" both become
        /// "newtown". A city that is not a key makes the dictionary indexer throw
        /// KeyNotFoundException, so City should pass its validator first.
        /// </summary>
        public static explicit operator AddressInfo(UserOrderProfileViewModel value)
        {
            var regionName = Constants.SupportedCities
                                       .ToDictionary(k => k.Key.Replace(" ", string.Empty)
                                                           .ToLower(),
                                                     k => k.Value)
                                       [value.City.Value.Replace(" ", string.Empty)
                                             .ToLower()];
            // Line1 is house-housing-flat and Line2 is entrance-floor, joined with hyphens even
            // when a part is empty. For example, house "12", empty housing and flat "5" give
            // "12--5".
            return new AddressInfo
            {
                Street = new StreetInfo
                {
                    Name = value.Street.Value
                },
                City = new CityInfo
                {
                    Name = value.City.Value
                },
                Country = new CountryInfo
                {
                    Name = Constants.Country
                },
                Region = new RegionInfo
                {
                    Name = regionName
                },
                Line1 = $"{value.House.Value}-{value.Housing.Value}-{value.Flat.Value}",
                Line2 = $"{value.Entrance.Value}-{value.Floor.Value}",
            };
        }

        /// <summary>
        /// The names come from the form fields, but the phones come unchanged from the Profile
        /// passed to Init.
        /// </summary>
        public static explicit operator ProfileInfo(UserOrderProfileViewModel value)
        {
            return new ProfileInfo
            {
                FirstName = value.FirstName.Value,
                LastName = value.LastName.Value,
                Phones = value.Profile.Phones,
            };
        }

        /// <summary>
        /// A null address leaves every address field as it was. Otherwise Line1 must split on '-'
        /// into at least three parts and Line2 into at least two, matching the AddressInfo cast;
        /// "12--5" splits into "12", "" and "5".
        /// </summary>
        private void InitWithAddress(AddressInfo address)
        {
            if (address == null) return;
            City.SetValueWithoutDirty(address.City.Name);
            Street.SetValueWithoutDirty(address.Street.Name);
            var line1Parts = address.Line1.Split('-');
            var line2Parts = address.Line2.Split('-');
            House.SetValueWithoutDirty(line1Parts[0]);
            Housing.SetValueWithoutDirty(line1Parts[1]);
            Flat.SetValueWithoutDirty(line1Parts[2]);
            Entrance.SetValueWithoutDirty(line2Parts[0]);
            Floor.SetValueWithoutDirty(line2Parts[1]);
        }

        /// <summary>
        /// The address is taken from the profile itself. With a null profile, no field changes and
        /// Profile becomes null.
        /// </summary>
        internal void Init(PersonInfo profile)
        {
            InitWithAddress(profile?.Address);
            
            Profile = profile;
            if (Profile == null) return;
            FirstName.SetValueWithoutDirty(Profile.FirstName);
            LastName.SetValueWithoutDirty(Profile.LastName);
        }

        /// <summary>
        /// The address comes from its own argument and may differ from profile.Address, while the
        /// names still come from the profile. The address is applied even when the profile is null.
        /// </summary>
        internal void Init(AddressInfo address, PersonInfo profile)
        {
            InitWithAddress(address);
            Profile = profile;
            if (Profile == null) return;
            FirstName.SetValueWithoutDirty(Profile.FirstName);
            LastName.SetValueWithoutDirty(Profile.LastName);
        }
    }
}

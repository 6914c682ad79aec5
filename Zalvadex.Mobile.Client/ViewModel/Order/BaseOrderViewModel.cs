/*
 * Holds the shared state of a multi-page order flow: the main service, time slots, address, extra
 * services, promo code and mode. Changes from the three child view models raised in the
 * constructor make it re-announce price, time, executor count and validity. When a new total time
 * plus the chosen slot's start hour passes 22, the chosen slot is dropped. The Next command looks
 * up an async step in Routing by the page type that is on screen. The handler for pages being
 * popped is attached on the first OnAppearing, after which IsValid is raised again whenever a page
 * is popped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.Helpers;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils;

using Xamarin.Forms;
using Zalvadex.Mobile.Client.Messages;
using Zalvadex.Mobile.Client.Models;
using Zalvadex.Mobile.Client.View.Order;

namespace Zalvadex.Mobile.Client.ViewModel.Order
{
    public abstract partial class BaseOrderViewModel : BasePageViewModel, IOrderNavigationViewModel, IOrderViewModel, IBaseOrderViewModel
    {
        #region Private Members

        /// <summary>
        /// Holds the Next command. Its can-execute check reads IsValid, so it depends on which page
        /// is current.
        /// </summary>
        private ICommand _next;
        private OrderMode _mode;
        private int _id;
        private string _guid;
        private MainServiceViewModel _mainService;
        private OrderTimeSlotsViewModel _timeSlots;
        private UserOrderProfileViewModel _userAddress;
        private bool _vacuumCleaner;
        /// <summary>
        /// Starts at 1. Each read of TotalTime or FullTotalTime sets it to 1 or 2.
        /// </summary>
        private int _executorsCount = 1;
        private Contract.Dto.Promocode _promocodeInfo;
        private string _promoCode;
        /// <summary>
        /// Starts empty rather than null, so readers of Comment get a string before any input.
        /// </summary>
        private string _comment = string.Empty;
        private ObservableCollectionEx<ExtraServiceViewModel> _extraServiceDictionary;
        private Dictionary<PageState, Func<Task>> _routing;
        private bool _onMove;
        private bool _promoChecking;
        private List<ServiceTree> _services;
        private decimal _writtenOffCustomerBalance;
        /// <summary>
        /// Defaults to Mobile until a caller assigns another source.
        /// </summary>
        private SourceType _source = SourceType.Mobile;
        /// <summary>
        /// Guards against attaching the Popped handler more than once.
        /// </summary>
        private bool _poppedAttached;

        #endregion

        #region .ctor

        /// <summary>
        /// InitSubRouting is called before the child view models exist. The handlers are attached
        /// only to the instances built here, so assigning a new MainService, TimeSlots or
        /// UserAddress later leaves that new instance unobserved.
        /// </summary>
        public BaseOrderViewModel(OrderMode mode)
        {
            InitSubRouting();

            var now = DateTime.Now.Date;

            MainService = new MainServiceViewModel(mode);
            UserAddress = new UserOrderProfileViewModel();
            // The base date is today at midnight, and no date is preselected.
            TimeSlots = new OrderTimeSlotsViewModel {   BaseDate = now,
                                                        SelectedDate = null };

            MainService.PropertyChanged += MainService_PropertyChanged;
            TimeSlots.PropertyChanged += TimeSlots_PropertyChanged;
            UserAddress.PropertyChanged += UserAddress_PropertyChanged;

            // While a route is still running, OnMove makes further taps return at once, so one
            // step cannot start twice.
            Next = new Command(async () =>
            {
                if (OnMove) return;

                await NextCommand();
            }, () => IsValid);

            // Only on iOS, each app resume message runs OnAppearing again.
            if (Device.RuntimePlatform == Device.iOS)
                MessagingCenter.Subscribe<Application>(this, GlobalMessages.OnResume, async sender =>
                    await OnAppearing());
        }

        /// <summary>
        /// Detaches the Popped handler and the resume subscription when the object is finalized.
        /// </summary>
        ~BaseOrderViewModel()
        {
            ClientApp.Locator.NavigationService.Popped -= NavigationService_Popped;
            MessagingCenter.Unsubscribe<Application>(this, GlobalMessages.OnResume);
        }

        /// <summary>
        /// When a page is popped, State changes, so IsValid is raised before the appearing logic
        /// runs again.
        /// </summary>
        private async void NavigationService_Popped(object sender, NavigationEventArgs e)
        {
            OnPropertyChanged(nameof(IsValid));
            await OnAppearing();
        }

        public override async Task OnAppearing()
        {
            await base.OnAppearing();
            // Without this flag, every appearance would add one more handler, and each pop would
            // run OnAppearing that many times.
            if (!PoppedAttached)
            {
                ClientApp.Locator.NavigationService.Popped += NavigationService_Popped;
                PoppedAttached = true;
            }
        }

        public override async Task OnDisappearing()
        { 
            await base.OnDisappearing();
        }

        #endregion

        #region Public Properties

        public ICommand Next
        {
            get { return _next; }
            private set
            {
                if (Equals(_next, value))
                    return;

                _next = value;
                OnPropertyChanged();
            }
        }

        public OrderMode Mode
        {
            get { return _mode; }
            set
            {
                if (_mode == value)
                    return;

                _mode = value;
                // These derived properties all read Mode, so bound views need to hear about them
                // along with Mode itself.
                OnPropertyChanged(nameof(IsCreateMode));
                OnPropertyChanged(nameof(PromoCodeEditable));
                OnPropertyChanged(nameof(IsPromoFooterVisible));
                OnPropertyChanged(nameof(IsPromoButtonVisible));
                OnPropertyChanged();
            }
        }

        public bool IsCreateMode => Mode == OrderMode.Create;
        public virtual bool PromoCodeEditable => IsCreateMode;

        /// <summary>
        /// Create mode always shows the footer. Edit mode shows it only when a non-empty code is
        /// set. Any other mode hides it.
        /// </summary>
        public bool IsPromoFooterVisible
        {
            get
            {
                if (IsCreateMode)
                    return true;

                return (Mode == OrderMode.Edit && !string.IsNullOrEmpty(PromoCode));
            }
        }

        /// <summary>
        /// Hidden while a promo check is running and in Edit mode. Otherwise it is shown.
        /// </summary>
        public bool IsPromoButtonVisible
        {
            get
            {
                if (PromoChecking == true)
                    return false;

                if (Mode == OrderMode.Edit)
                    return false;

                return true;
            }
        }

        public bool IsTurbo
        {
            get
            {
                // If there is no dictionary or no item with this alias, the count is null. A null
                // compared with 0 gives false, so IsTurbo is false.
                var turboCount =
                    ExtraServicesDictionary?.FirstOrDefault(x => x.ServiceInfo.Alias == "vbr_add_turbo")?.Count;

                return turboCount > 0;
            }
        }

        public int ExecutorsCount
        {
            get { return _executorsCount; }
            set
            {
                if (_executorsCount == value)
                    return;

                _executorsCount = value;
                OnPropertyChanged();
            }
        }

        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;

                _id = value;
                OnPropertyChanged();
            }
        }

        public string Guid
        {
            get { return _guid; }
            set
            {
                if (string.Equals(_guid, value, StringComparison.Ordinal))
                    return;

                _guid = value;
                OnPropertyChanged();
            }
        }


        public MainServiceViewModel MainService
        {
            get { return _mainService; }
            set
            {
                if (Equals(_mainService, value))
                    return;

                _mainService = value;
                OnPropertyChanged();
            }
        }

        public OrderTimeSlotsViewModel TimeSlots
        {
            get { return _timeSlots; }
            set
            {
                if (Equals(_timeSlots, value))
                    return;

                _timeSlots = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged();
            }
        }

        public UserOrderProfileViewModel UserAddress
        {
            get { return _userAddress; }
            set
            {
                if (Equals(_userAddress, value))
                    return;

                _userAddress = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged();
            }
        }

        public bool VacuumCleaner
        {
            get { return _vacuumCleaner; }
            set
            {
                if (_vacuumCleaner == value)
                    return;

                _vacuumCleaner = value;
                OnPropertyChanged();
            }
        }

        public Contract.Dto.Promocode PromocodeInfo
        {
            get { return _promocodeInfo; }
            set
            {
                if (Equals(_promocodeInfo, value))
                    return;

                _promocodeInfo = value;
                OnPropertyChanged();
            }
        }

        public string PromoCode
        {
            get { return _promoCode; }
            set
            {
                if (string.Equals(_promoCode, value, StringComparison.Ordinal))
                    return;

                // The footer's visibility depends on whether the code is empty, so it is raised
                // before the change hook runs.
                _promoCode = value;
                OnPropertyChanged(nameof(IsPromoFooterVisible));

                // Runs before PromoCode's own notification, so PromocodeInfo is already cleared
                // when listeners of PromoCode react.
                OnPromoCodeChanged();
                OnPropertyChanged();
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                if (string.Equals(_comment, value, StringComparison.Ordinal))
                    return;

                _comment = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollectionEx<ExtraServiceViewModel> ExtraServicesDictionary
        {
            get { return _extraServiceDictionary; }
            // Only a new collection raises these. Changes to items inside the collection go
            // through ExtraServicesDictionary_ItemPropertyChanged.
            set
            {
                if (Equals(_extraServiceDictionary, value))
                    return;

                _extraServiceDictionary = value;
                OnPropertyChanged(nameof(IsTurbo));
                OnPropertyChanged(nameof(TotalTime));
                OnPropertyChanged(nameof(FullTotalTime));
                OnPropertyChanged();
            }
        }

        public Dictionary<PageState, Func<Task>> Routing
        {
            get { return _routing; }
            set
            {
                if (Equals(_routing, value))
                    return;

                _routing = value;
                OnPropertyChanged();
            }
        }

        public PageState State
        {
            // Maps the type of the current navigation page to a state. Any page not listed here
            // counts as MainPage, so NextCommand then uses the MainPage route.
            get
            {
                if (ClientApp.Locator.NavigationService.CurrentPage is MainPage)
                    return PageState.MainPage;
                else if (ClientApp.Locator.NavigationService.CurrentPage is ExtraServicesPage)
                    return PageState.ExtraServicesPage;
                else if (ClientApp.Locator.NavigationService.CurrentPage is TimeSlotsPage)
                    return PageState.TimeSlotsPage;
                else if (ClientApp.Locator.NavigationService.CurrentPage is View.Order.ProfileInfo)
                    return PageState.ProfileInfo;
                else if (ClientApp.Locator.NavigationService.CurrentPage is YourOrderPage)
                    return PageState.YourOrderPage;
                else
                    return PageState.MainPage;
            }
        }

        public bool OnMove
        {
            get { return _onMove; }
            set
            {
                if (_onMove == value)
                    return;

                _onMove = value;
                OnPropertyChanged();
            }
        }

        public decimal TotalPrice
        {
            get
            {
                var total = this.CalculateTotalPrice();
                // Negative totals are clamped, so a computed -150 shows as 0.
                return total < 0 ? 0 : total;
            }
        }

        public decimal TotalTime
        {
            // This getter has a side effect: it also sets ExecutorsCount. Turbo or a total at or
            // above HoursForTwoExecutors means two executors and a rounded turbo time. Anything
            // else means one executor and the raw total.
            get
            {
                var total = this.CalculateTotalTime();

                if (IsTurbo || total >= OrderCalculator.HoursForTwoExecutors)
                {
                    ExecutorsCount = 2;
                    return OrderCalculator.RoundTurboTime(total);
                }
                else
                {
                    ExecutorsCount = 1;
                    return total;
                }
            }
        }

        public decimal FullTotalTime
        {
            // Uses the same rule as TotalTime. In the one-executor branch it returns TotalTime,
            // which computes the total again and sets ExecutorsCount to 1 a second time.
            get
            {
                var total = this.CalculateTotalTime();

                if (IsTurbo || total >= OrderCalculator.HoursForTwoExecutors)
                {
                    ExecutorsCount = 2;
                    return OrderCalculator.RoundTurboTime(total);
                }
                else
                {
                    ExecutorsCount = 1;
                    return TotalTime;
                }
            }
        }

        public virtual bool IsValid
        {
            // Nothing is valid while Loading. After that check, the main and extra services pages
            // are always valid. The time slot page needs a chosen slot and no slot loading. The
            // profile page defers to the address. The summary page is always valid.
            get
            {
                if (Loading)
                    return false;

                if (State == PageState.MainPage)
                    return !Loading;

                if (State == PageState.ExtraServicesPage)
                    return !Loading;

                if (State == PageState.TimeSlotsPage)
                    return TimeSlots.SelectedTimeSlot != null && !TimeSlots.Loading;

                if (State == PageState.ProfileInfo)
                    return UserAddress.IsValid;

                if (State == PageState.YourOrderPage)
                    return true;

                return false;
            }
        }

        public bool PromoChecking
        {
            get { return _promoChecking; }
            set
            {
                if (_promoChecking == value)
                    return;

                _promoChecking = value;
                OnPropertyChanged(nameof(IsPromoButtonVisible));
                OnPropertyChanged();
            }
        }
        #endregion

        #region Methods

        protected virtual async Task NextCommand()
        {
            OnMove = true;
            // OnMove is cleared even if the route throws, so the Next command takes later taps.
            try
            {
                // Routing must hold an entry for the current State. Otherwise the dictionary
                // indexer throws KeyNotFoundException.
                await Routing[State]();
            }
            finally
            {
                OnMove = false;
            }
            // The route has usually changed the page, so Next and IsValid are raised again for the
            // new State.
            OnPropertyChanged(nameof(Next));
            OnPropertyChanged(nameof(IsValid));
        }

        protected virtual void OnPromoCodeChanged()
        {
            // Any earlier promo details are dropped so they are not kept for a different code.
            // Price and time are then re-announced.
            PromocodeInfo = null;

            OnPropertyChanged(nameof(TotalPrice));
            OnPropertyChanged(nameof(TotalTime));
            OnPropertyChanged(nameof(FullTotalTime));
        }

        protected virtual void ExtraServicesDictionary_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The slot check uses whole hours only. With a total of 4.5 and a slot at 19:30, 4.5 +
            // 19 = 23.5 > 22, so the slot and the favorite executive choice are cleared. With no
            // slot, the sum is null and the comparison is false.
            const int maxWorkTime = 22;
            OnPropertyChanged(nameof(TotalPrice));
            OnPropertyChanged(nameof(TotalTime));
            OnPropertyChanged(nameof(FullTotalTime));
            // Reading TotalTime here also updates ExecutorsCount.
            if (TotalTime + TimeSlots.SelectedTimeSlot?.Time.Hour > maxWorkTime)
            {
                TimeSlots.SelectedTimeSlot = null;
                TimeSlots.FavoriteExecutives = null;
                TimeSlots.IsUserChooseFavoriteExecutive = false;
            }
        }

        protected virtual void UserAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            const int maxWorkTime = 22;
            // Address changes can make the profile page valid or invalid. The same 22-hour slot
            // check as for service changes follows.
            OnPropertyChanged(nameof(IsValid));
            if (TotalTime + TimeSlots.SelectedTimeSlot?.Time.Hour > maxWorkTime)
            {
                TimeSlots.SelectedTimeSlot = null;
                TimeSlots.FavoriteExecutives = null;
                TimeSlots.IsUserChooseFavoriteExecutive = false;
            }
        }

        protected virtual void TimeSlots_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsValid));
            // DateSelected is re-announced on every time slot change, whatever property changed.
            OnPropertyChanged(nameof(DateSelected));
        }

        protected virtual void MainService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            const int maxWorkTime = 22;
            OnPropertyChanged(nameof(TotalPrice));
            OnPropertyChanged(nameof(TotalTime));
            OnPropertyChanged(nameof(FullTotalTime));
            // Uses the same limit as ExtraServicesDictionary_ItemPropertyChanged: a main service
            // change that pushes the end past hour 22 drops the chosen slot and favorites.
            if (TotalTime + TimeSlots.SelectedTimeSlot?.Time.Hour > maxWorkTime)
            {
                TimeSlots.SelectedTimeSlot = null;
                TimeSlots.FavoriteExecutives = null;
                TimeSlots.IsUserChooseFavoriteExecutive = false;
            }
        }

        #endregion

        public List<ServiceTree> Services
        {
            get { return _services; }
            protected set
            {
                if (Equals(_services, value))
                    return;

                _services = value;
                // The four lookups below are computed from Services, so each is re-announced when
                // the list is replaced.
                OnPropertyChanged(nameof(RoomsService));
                OnPropertyChanged(nameof(BathsService));
                OnPropertyChanged(nameof(ExtraServices));
                OnPropertyChanged(nameof(BaseService));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns the first node whose alias matches, or null when Services is null or has no such
        /// node.
        /// </summary>
        public ServiceInfo RoomsService =>
            Services?.FirstOrDefault(x => x.Alias == Constants.VbrRoomAlias);

        public ServiceInfo BathsService =>
            Services?.FirstOrDefault(x => x.Alias == Constants.VbrBathRoomAlias);

        /// <summary>
        /// Returns a new list with the children of the first add-services node. When Services is
        /// null or that node is missing, it returns an empty list instead of null.
        /// </summary>
        public List<ServiceTree> ExtraServices =>
            Services?.Where(x => x.Alias == Constants.VbrAddServicesAlias)?.FirstOrDefault()?.Children.ToList() ??
            Enumerable.Empty<ServiceTree>().ToList();

        public ServiceInfo BaseService =>
            Services?.FirstOrDefault(x => x.Alias == Constants.VbrBasePriseAlias);

        public SourceType Source
        {
            get { return _source; }
            set
            {
                if (_source == value)
                    return;

                _source = value;
                OnPropertyChanged();
            }
        }

        public decimal WrittenOffCustomerBalance
        {
            get { return _writtenOffCustomerBalance; }
            set
            {
                // Compares the decimals by value, so assigning an equal amount raises nothing.
                if (Equals(_writtenOffCustomerBalance, value))
                    return;

                _writtenOffCustomerBalance = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Has no setter. In this class it keeps its default value unless a subclass overrides it.
        /// </summary>
        public virtual OrderStatus Status { get; }

        /// <summary>
        /// Private state, yet it still raises change notification with an explicit name.
        /// </summary>
        private bool PoppedAttached
        {
            get { return _poppedAttached; }
            set
            {
                if (_poppedAttached == value)
                    return;

                _poppedAttached = value;
                OnPropertyChanged(nameof(PoppedAttached));
            }
        }
    }
}

/*
 * Holds the order being built on the mobile client together with the service catalogue, and works
 * out the order's cleaning price and duration. LoadServices fetches the service tree once, and the
 * base, room, bathroom and extra-service lookups read from that tree. RefreshPriceAndDuration
 * combines those services with room and bath counts and with the extra-service counts kept by the
 * ExtraServices view model. AddPrice and AddDuration let that view model adjust the totals one
 * item at a time, using the same discount and rounding. The discount depends on
 * Order.RepeateEvery, so a change of repeat interval only shows in the totals after they are
 * recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class ClientCommonModel : ClientApiViewModel
    {

        public bool IsRequestingServices
        {
            get { return _isRequestingServices; }
            private set
            {
                if (_isRequestingServices == value)
                    return;
                _isRequestingServices = value;
                RaisePropertyChanged("IsRequestingServices");
            }
        }

        #region private field

        protected double _CleaningDuration;
        protected double _CleaningPrice;
        /// <summary>
        /// These protected caches are filled by the first successful lookup in the matching service
        /// property; once set, later reads return them without scanning Services.
        /// </summary>
        protected ServiceInfo _RoomsService;
        protected ServiceInfo _BathsService;
        protected ServiceInfo _BaseService;

        private bool _isRequestingServices;
        private OrderInfo _order;
        private List<ServiceTree> _services;
        private double _cleaningDuration;
        private double _cleaningPrice;

        #endregion

        #region event
        /// <summary>
        /// Raised from the finally block of LoadServices, so subscribers hear it after both success
        /// and failure; the empty default handler lets it be invoked without a null check.
        /// </summary>
        public event EventHandler<EventArgs> ServicesLoaded = (s, e) => { };
        #endregion

        public ClientCommonModel(ClientServiceApi clientApi)
            : base(clientApi)
        {
            // Starts with a mobile-sourced order whose address already has fixed country and city
            // names and an empty street, so Order.Address and its parts are non-null from
            // construction.
            this.Order = new OrderInfo
            {
                Source = SourceType.Mobile,
                Address = new AddressInfo
                {
                    Country = new CountryInfo
                    {
                        Name = "Беларусь",
                    },
                    City = new CityInfo { Name = "Минск" },
                    Street = new StreetInfo(),
                },
            };
        }

        #region public properties

        public OrderInfo Order
        {
            get { return this._order; }
            private set
            {
                if (Equals(this._order, value))
                    return;
                this._order = value;
                base.RaisePropertyChanged(() => this.Order);
            }
        }

        public List<ServiceTree> Services
        {
            get { return this._services; }
            private set
            {
                if (Equals(this._services, value))
                    return;
                this._services = value;
                // Need to recalc these services
                base.RaisePropertyChanged(() => this.BaseService);
                base.RaisePropertyChanged(() => this.RoomsService);
                base.RaisePropertyChanged(() => this.BathsService);
                base.RaisePropertyChanged(() => this.ExtraServices);
                // And Services
                base.RaisePropertyChanged(() => this.Services);
            }
        }

        public double CleaningDuration
        {
            get { return this._cleaningDuration; }
            private set
            {
                if (this._cleaningDuration == value)
                    return;
                this._cleaningDuration = value;
                base.RaisePropertyChanged(() => this.CleaningDuration);
            }
        }

        public double CleaningPrice
        {
            get { return this._cleaningPrice; }
            private set
            {
                if (this._cleaningPrice == value)
                    return;
                this._cleaningPrice = value;
                base.RaisePropertyChanged(() => this.CleaningPrice);
            }
        }

        public void ResetOrder()
        {
            // With the repeat interval cleared, Discount returns prices unchanged in later
            // calculations.
            this.Order.RepeateEvery = null;
            // Also empties the extra-service counts and the order info held by other view models
            // reached through the shared locator.
            ClientApp.Locator.ExtraServices.Clear();
            ClientApp.Locator.OrderInfo.Clear();
        }

        public ServiceInfo BaseService
        {
            get
            {
                // The cached value comes first; a null Services or no service with the base alias
                // yields null and leaves the cache empty, so the next read searches again.
                if (_BaseService != null)
                    return _BaseService;
                if (Services == null)
                    return null;
                foreach (var x in Services)
                {
                    if (x.Alias == Constants.VbrBasePriseAlias)
                        return _BaseService = x;
                }
                return null;
            }
        }

        public ServiceInfo RoomsService
        {
            get
            {
                if (_RoomsService != null)
                    return _RoomsService;
                if (Services == null)
                    return null;
                foreach (var x in Services)
                {
                    if (x.Alias == Constants.VbrRoomAlias)
                        return _RoomsService = x;
                }
                return null;
            }
        }

        public ServiceInfo BathsService
        {
            get
            {
                if (_BathsService != null)
                    return _BathsService;
                if (Services == null)
                    return null;
                // Select runs lazily, so FirstOrDefault stops at the first matching service and
                // only that one is stored in _BathsService.
                return Services.Where(service => service.Alias == Constants.VbrBathRoomAlias)
                    .Select(service => _BathsService = service)
                    .FirstOrDefault();
            }
        }

        public ServiceTree[] ExtraServices
        {
            get
            {
                // Not cached: each read searches Services again and returns the Children of the
                // first service with the additional-services alias, or null if none matches.
                if (Services == null)
                    return null;
                return Services.Where(service => service.Alias == Constants.VbrAddServicesAlias)
                    .Select(service => service.Children)
                    .FirstOrDefault();
            }
        }

        #endregion

        /// <summary>
        /// Load services and save it
        /// </summary>
        /// <returns>true - if services are loaded or already requested, false - if loading failed</returns>
        public async Task<bool> LoadServices()
        {
            // Returns true without waiting when a request is already in flight, so a caller can
            // get true while Services is still null; ServicesLoaded signals when the data has
            // arrived.
            if (Services != null || IsRequestingServices)
                return true;
            try
            {
                // Set IsBusy true
                IsRequestingServices = true;
                // Request Service tree
                var services = await this.ClientService.GetAllSevicesTree();
                // Assign services tree property
                this.Services = new List<ServiceTree>(services);
            }
            catch (Exception)
            {
                // Services stays null on failure, so a later call tries again; the finally block
                // still runs before this value reaches the caller.
                return false;
            }
            finally
            {
                // Set IsBusy false
                this.IsRequestingServices = false;
                // Fires after both success and failure, once IsRequestingServices is back to
                // false.
                this.ServicesLoaded(this, new EventArgs());
            }
            return true;
        }

        #region Price And Duration
        /// <summary>
        /// Recomputes both totals from scratch. The base service counts once, the room and bath
        /// services are multiplied by the given counts, and each extra service is multiplied by its
        /// count. Each unit price is discounted and then rounded before multiplying. For example,
        /// with no repeat interval, a base rate of 30 and time of 2, a room rate of 10 and time of
        /// 0.5, 3 rooms and no baths or extras give a price of 30 + 10×3 = 60 and a duration of 2 +
        /// 0.5×3 = 3.5.
        /// </summary>
        public void RefreshPriceAndDuration(int rooms, int baths)
        {
            double cleaningPrice = 0;
            double cleaningDuration = 0;
            // Add VisitPrice
            if (BaseService != null)
            {
                cleaningPrice += RoundDouble(Discount((double)BaseService.HourlyRate));
                cleaningDuration += RoundDouble((double)BaseService.MinTime);
            }
            //Add Rooms Cost 
            if (RoomsService != null)
            {
                cleaningPrice += RoundDouble(Discount((double)RoomsService.HourlyRate)) * rooms;
                cleaningDuration += RoundDouble((double)RoomsService.MinTime) * rooms;
            }
            // Add Baths
            if (BathsService != null)
            {
                cleaningPrice += RoundDouble(Discount((double)BathsService.HourlyRate)) * baths;
                cleaningDuration += RoundDouble((double)BathsService.MinTime) * baths;
            }
            //Add Add Services
            foreach (var service in ClientApp.Locator.ExtraServices.ExtraServicesDictionary)
            {
                cleaningPrice += RoundDouble(Discount((double)service.Key.HourlyRate)) * service.Value;
                cleaningDuration += RoundDouble((double)service.Key.MinTime) * service.Value;
            }
            CleaningPrice = cleaningPrice;
            CleaningDuration = cleaningDuration;
        }

        /// <summary>
        /// Floors to one decimal: 12.37 × 10 = 123.7, floored to 123, gives 12.3; negative values
        /// move down, so -1.25 becomes -1.3.
        /// </summary>
        private double RoundDouble(double value)
        {
            return Math.Floor(value * 10) / 10;
        }

        /// <summary>
        /// Applies the repeat-interval discount: weekly orders pay 91%, fortnightly 94% and monthly
        /// 97%, and a null or other interval leaves the price unchanged. For example, a rate of 50
        /// on a weekly order becomes 45.5.
        /// </summary>
        private double Discount(double price)
        {
            switch (this.Order.RepeateEvery)
            {
                case RepeateEvery.EveryWeek:
                    return price * 0.91;
                case RepeateEvery.Every2Weeks:
                    return price * 0.94;
                case RepeateEvery.EveryMonth:
                    return price * 0.97;
                default: return price;
            }
        }

        /// <summary>
        /// Incremental counterpart of RefreshPriceAndDuration for one kind of item. itemsDiff may
        /// be negative to remove items, and the unit price is discounted and rounded the same way
        /// as in the full recompute.
        /// </summary>
        public void AddPrice(int itemsDiff, double itemPrice)
        {
            this.CleaningPrice += RoundDouble(Discount(itemPrice)) * itemsDiff;
        }

        /// <summary>
        /// Duration is rounded like the price but never discounted.
        /// </summary>
        public void AddDuration(int itemsDiff, double itemTime)
        {
            this.CleaningDuration += RoundDouble(itemTime) * itemsDiff;
        }
        #endregion
    }
}

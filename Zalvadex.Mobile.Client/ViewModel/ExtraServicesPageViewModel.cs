/*
 * Keeps the count of each selected extra service and keeps the price and duration of the shared
 * ClientCommonModel in step with those counts. Increment, decrement and clear change a count, pass
 * the matching multiple of the service's rate and minimum time to Common.AddPrice and AddDuration,
 * and then announce the new totals. The totals themselves live in Common and are exposed here as
 * strings for display. RefreshPriceAndDuration in Common reads this dictionary when it rebuilds
 * the totals from scratch.
 */
using System.Collections.Generic;
using Zalvadex.Mobile.Client.Api.Service;

using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Control.Resx;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class ExtraServicesPageViewModel : ClientApiViewModel
    {
        #region private fields
        private Dictionary<ServiceInfo, int> _ExtraServicesDictionary = new Dictionary<ServiceInfo, int>();
        #endregion

        #region constructors
        public ExtraServicesPageViewModel(ClientServiceApi clientApi)
            : base(clientApi)
        {
        }
        #endregion

        #region public properties

        public Dictionary<ServiceInfo, int> ExtraServicesDictionary
        {
            get { return _ExtraServicesDictionary; }
            private set
            {
                if (Equals(_ExtraServicesDictionary, value))
                    return;
                _ExtraServicesDictionary = value;
                RaisePropertyChanged("ExtraServicesDictionary");
            }
        }

        #endregion

        private ClientCommonModel Common
        {
            get { return ClientApp.Locator.Common; }
        }

        public string CleaningDuration
        {
            get
            {
                // Reading the duration also announces CleaningDurationText, so the unit label is
                // re-read whenever the number is.
                RaisePropertyChanged("CleaningDurationText");

                return Common.CleaningDuration.ToString();
            }
        }

        public string CleaningDurationText
        {
            get
            {
                // Durations of 5 or more use the plural label and anything less the single one:
                // 4.5 gives the single label, 5 the plural.
                if (Common.CleaningDuration >= 5)
                    return AppResources.HourLabelPlural;
                return AppResources.HourLabelSingle;
            }
        }

        public string CleaningPrice
        {
            get
            {
                return Common.CleaningPrice.ToString();
            }
        }

        public void Clear()
        {
            ExtraServicesDictionary.Clear();
        }

        public int GetServicesCount(ServiceInfo service)
        {
            try
            {
                // A service that was never counted reads as 0 instead of throwing.
                return ExtraServicesDictionary[service];
            }
            catch (KeyNotFoundException)
            {
                return 0;
            }
        }

        public void IncrementService(ServiceInfo service)
        {
            try
            {
                // For a new service the read inside ++ throws, and the catch then starts its count
                // at 1.
                ExtraServicesDictionary[service]++;
            }
            catch (KeyNotFoundException)
            {
                ExtraServicesDictionary[service] = 1;
            }
            AddPriceAndDuration(1, service);
        }

        public void DecrementService(ServiceInfo service)
        {
            if (!ExtraServicesDictionary.ContainsKey(service))
                return;
            // At a count of 0 nothing is removed, so the price and duration stay as they are.
            if (ExtraServicesDictionary[service] > 0)
            {
                ExtraServicesDictionary[service]--;
                AddPriceAndDuration(-1, service);
            }
        }

        public void ClearServiceAmount(ServiceInfo service)
        {
            if (!ExtraServicesDictionary.ContainsKey(service))
                return;

            // Subtracts the price and time of the whole count at once, then keeps the key with a
            // count of 0 instead of removing it.
            AddPriceAndDuration(-ExtraServicesDictionary[service], service);
            if (ExtraServicesDictionary[service] > 0)
                ExtraServicesDictionary[service] = 0;
        }

        /// <summary>
        /// count is positive to add items and negative to remove them; the notifications make
        /// bindings re-read the string totals.
        /// </summary>
        private void AddPriceAndDuration(int count, ServiceInfo service)
        {
            Common.AddPrice(count, (double)service.HourlyRate);
            Common.AddDuration(count, (double)service.MinTime);
            RaisePropertyChanged("CleaningDuration");
            RaisePropertyChanged("CleaningPrice");
        }
    }
}

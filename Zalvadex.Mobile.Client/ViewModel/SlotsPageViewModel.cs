/*
 * Exposes the cleaning duration and price from ClientApp.Locator.Common as text for the slots
 * page. Nothing is stored locally, so every read reflects the current Common values.
 */
using GalaSoft.MvvmLight;
using JetBrains.Annotations;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Control.Resx;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class SlotsPageViewModel : ClientApiViewModel
    {
        public SlotsPageViewModel([NotNull] ClientServiceApi clientApi)
            : base(clientApi)
        {
        }

        private ClientCommonModel Common
        {
            get { return ClientApp.Locator.Common; }
        }

        public string CleaningDuration
        {
            get
            {
                // Reading the duration also raises CleaningDurationText, so the unit label is
                // re-read together with the number.
                RaisePropertyChanged("CleaningDurationText");
                return Common.CleaningDuration.ToString();
            }
        }

        public string CleaningDurationText
        {
            // Durations below 5 use the single-hour label: 3 gives HourLabelSingle and 5 gives
            // HourLabelPlural.
            get { return Common.CleaningDuration < 5 ? AppResources.HourLabelSingle : AppResources.HourLabelPlural; }
        }

        public string CleaningPrice
        {
            get { return Common.CleaningPrice.ToString(); }
        }
    }
}

/*
 * Shows the current order's cleaning duration and price from the shared ClientCommonModel as text,
 * with an hour label chosen by the duration.
 */
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Control.Resx;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class LastOrderPageViewModel : ClientApiViewModel
    {

        #region constructors
        public LastOrderPageViewModel(ClientServiceApi clientApi)
            : base(clientApi)
        {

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
                // Announces the label change each time the duration is read, so the number and its
                // label stay in step.
                RaisePropertyChanged("CleaningDurationText");

                return Common.CleaningDuration.ToString();
            }
        }

        public string CleaningDurationText
        {
            get
            {
                // Durations of 5 or more use the plural hour label, and shorter ones the single
                // label.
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
    }
}

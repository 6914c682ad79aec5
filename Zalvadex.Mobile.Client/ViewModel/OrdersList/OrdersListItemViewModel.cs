/*
 * Wraps one order from a FullOrderCardInfo DTO as a bindable list row: the constructor copies the
 * DTO's values into properties whose setters raise a change notification only when the value
 * differs. The DTO itself is also kept privately. When the GetOrderDetails command runs, a details
 * view model is built from that stored DTO's Guid, it prepares an OrderDetailsPage, and the app
 * locator's navigation service navigates to that page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.Services;
using Zalvadex.Mobile.Client.View.OrderDetails;
using Zalvadex.Mobile.Client.ViewModel.OrderDetails;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils.Extensions;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.OrdersList
{
    public class OrdersListItemViewModel : BasePageViewModel
    {
        private int _id;
        private DateTime _startDate;
        private OrderStatus _status;
        private RepeateEvery _repeateEvery;
        private string _guid;
        private FullOrderCardInfo _orderDto;
        private ICommand _getOrderDetails;

        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged();
            }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                if (Equals(_startDate, value)) return;
                _startDate = value;
                OnPropertyChanged();
            }
        }

        public OrderStatus Status
        {
            get { return _status; }
            set
            {
                if (_status == value) return;
                _status = value;
                OnPropertyChanged();
            }
        }

        public RepeateEvery RepeateEvery
        {
            get { return _repeateEvery; }
            set
            {
                if (_repeateEvery == value) return;
                _repeateEvery = value;
                OnPropertyChanged();
            }
        }

        public string Guid
        {
            get { return _guid; }
            set
            {
                // The comparison ignores case under the current culture, so a Guid that differs
                // only in letter case keeps the old string and raises no notification.
                if (string.Equals(_guid, value, StringComparison.CurrentCultureIgnoreCase)) return;
                _guid = value;
                OnPropertyChanged();
            }
        }

        private FullOrderCardInfo OrderDto
        {
            get { return _orderDto; }
            set
            {
                if (Equals(_orderDto, value)) return;
                _orderDto = value;
                OnPropertyChanged();
            }
        }

        public OrdersListItemViewModel(FullOrderCardInfo orderDto) 
        {
            GetOrderDetails = new Command(GoToOrderDetails);
            Id = orderDto.Id;
            // A missing repeat value becomes the enum's default value rather than null.
            RepeateEvery = orderDto.RepeateEvery.GetValueOrDefault();
            // A missing start time becomes DateTime.MinValue before conversion; ToLocalTime treats
            // a value whose Kind is Unspecified as UTC.
            StartDate = orderDto.DesiredStartTime.GetValueOrDefault().ToLocalTime();
            Status = orderDto.Status;
            Guid = orderDto.Guid;
            // Kept so that navigation reads its Guid from the DTO rather than from the Guid
            // property above.
            OrderDto = orderDto;
        }

        public ICommand GetOrderDetails
        {
            get { return _getOrderDetails; }
            private set
            {
                if (object.Equals(_getOrderDetails, value))
                    return;
                _getOrderDetails = value;
                OnPropertyChanged();
            }
        }

        public override async Task OnAppearing()
        {
            await base.OnAppearing();
        }

        public override async Task OnDisappearing()
        {
            await base.OnDisappearing();
        }

        private async void GoToOrderDetails()
        {
            // The details view model is created anew on each command run, so repeated taps each
            // build a separate page.
            var viewModel = new OrderDetailsViewModel(OrderDto.Guid);
            var navigationService = ClientApp.Locator.NavigationService;
            // The page must be fully prepared before navigating, hence the awaits run in this
            // order.
            var contentPage = await viewModel.PreparePage(typeof(OrderDetailsPage));
            await navigationService.NavigateTo(contentPage);
        }
    }
}

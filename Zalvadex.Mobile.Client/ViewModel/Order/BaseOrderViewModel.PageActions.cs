using System.Windows.Input;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.View.OrdersList;
using Zalvadex.Mobile.Client.ViewModel.OrdersList;
using Zalvadex.Mobile.Control.Resx;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Order
{
    public abstract partial class BaseOrderViewModel
    {
        private ICommand _promoCheck;

        /// <summary>
        /// A day is chosen on the time-slot page (TimeSlotsPage hides its "select a date" text then).
        /// </summary>
        public bool DateSelected => TimeSlots.SelectedDate != null;

        /// <summary>
        /// Sets Routing: one step for each page of the flow.
        /// </summary>
        protected virtual void InitSubRouting()
        {
        }

        /// <summary>
        /// Answer of the cancel confirmation: cancels the order and shows the orders list.
        /// </summary>
        public async void CancelOrderHandler(bool answer)
        {
            if (!answer)
                return;

            await ClientApp.Locator.NavigationService.RunWithLoadingDialog(AppResources.Loading, async () =>
            {
                if (await ClientApp.Locator.ClientServiceApi.CancelOrder(Guid))
                    await ClientApp.Locator.NavigationService.ChangeMainPageTo(
                        await new OrdersListViewModel().PreparePage(typeof(OrdersListPage)), true);
            });
        }

        /// <summary>
        /// Asks the server for the typed code; an unknown code leaves no promo applied.
        /// </summary>
        public ICommand PromoCheck => _promoCheck ?? (_promoCheck = new Command(async () =>
        {
            if (PromoChecking || string.IsNullOrEmpty(PromoCode))
                return;

            PromoChecking = true;
            var promo = await ClientApp.Locator.ClientServiceApi.GetPromoCodeInfo(PromoCode);
            PromoChecking = false;

            PromocodeInfo = promo == null
                ? null
                : new Contract.Dto.Promocode { Codeword = promo.Codeword, TypeId = promo.TypeId, Value = promo.Value };
            OnPropertyChanged(nameof(TotalPrice));
        }));
    }
}

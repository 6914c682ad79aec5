/*
 * Five order-flow pages, used as keys of IOrderNavigationViewModel.Routing.
 */
namespace Zalvadex.Mobile.Client.ViewModel.Order {
	public enum PageState {
		MainPage,
		ExtraServicesPage,
		TimeSlotsPage,
		ProfileInfo,
		YourOrderPage
	}
}

/*
 * Whether an order screen creates, edits or only views an order.
 */
namespace Zalvadex.Mobile.Client.ViewModel.Order {
	public enum OrderMode {
		Create,
		Edit,
		View
	}
}

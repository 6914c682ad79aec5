/*
 * Whether extra services are shown for editing or only for viewing.
 */
namespace Zalvadex.Mobile.Client.ViewModel.Order {
	public enum ExtraServiceMode {
		Edit,
		View
	}
}

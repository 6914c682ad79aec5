using Xamarin.Forms;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.View.Menu;
using Zalvadex.Mobile.Client.ViewModel.Menu;
using Zalvadex.Mobile.Client.ViewModel.Order;

namespace Zalvadex.Mobile.Client.View
{
    /// <summary>
    /// The signed-in page: the side menu as master and, as detail, the given page (the new-order
    /// page when null) in a ClientNavigationPage, which NavigationService pushes onto and replaces.
    /// </summary>
    public class ClientMasterDetailPage : MasterDetailPage
    {
        public ClientMasterDetailPage(Page detail)
        {
            Master = new MenuViewModel().PreparePage(typeof(ClientMenuPage)).Result;
            Detail = new ClientNavigationPage(detail ?? new CreateOrderViewModel().PreparePage(typeof(Order.MainPage)).Result);
        }
    }
}

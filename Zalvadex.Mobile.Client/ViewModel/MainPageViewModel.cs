/*
 * Only forwards the ClientServiceApi to ClientApiViewModel and adds no members of its own.
 */
using Zalvadex.Mobile.Client.Api.Service;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class MainPageViewModel : ClientApiViewModel
    {
        public MainPageViewModel(ClientServiceApi clientApi)
            : base(clientApi)
        {
        }
    }
}

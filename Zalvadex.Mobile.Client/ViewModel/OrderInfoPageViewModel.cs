using Zalvadex.Mobile.Client.Api.Service;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class OrderInfoPageViewModel : ClientApiViewModel
    {
        public OrderInfoPageViewModel(ClientServiceApi clientApi)
            : base(clientApi)
        {
        }

        /// <summary>
        /// Holds no order state of its own, so there is nothing to reset.
        /// </summary>
        public void Clear()
        {
        }
    }
}

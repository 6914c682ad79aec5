using System.Threading.Tasks;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Order
{
    public class YourOrderPopupPage : BasePopupPage
    {
        /// <summary>
        /// Closes the modal pages left over the order flow, so the last page of its navigation
        /// stack is on top.
        /// </summary>
        public static async Task PopToLast(INavigation navigation)
        {
            while (navigation.ModalStack.Count > 0)
                await navigation.PopModalAsync();
        }
    }
}

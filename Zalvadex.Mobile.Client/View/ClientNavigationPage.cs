/*
 * Navigation page that attaches a black shadow effect (radius 5, no offset) to itself around the
 * given root page.
 */
using Zalvadex.Mobile.Control.Effects;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View
{
    public class ClientNavigationPage : NavigationPage
    {
        public ClientNavigationPage(Page content) : base(content)
        {
            Effects.Add(new ShadowEffect
            {
                Radius = 5,
                DistanceX = 0,
                DistanceY = 0,
                Color = Color.Black
            });
        }
    }
}

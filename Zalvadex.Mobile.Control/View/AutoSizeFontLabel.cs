using Xamarin.Forms;

namespace Zalvadex.Mobile.Control.View
{
    /// <summary>
    /// A Label whose font a platform renderer may shrink to fit; without one it is a plain Label.
    /// </summary>
    public class AutoSizeFontLabel : Label
    {
    }
}

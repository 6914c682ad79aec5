using Xamarin.Forms;

namespace Zalvadex.Mobile.Control.View
{
    /// <summary>
    /// An Entry drawn without the platform underline (the Android head's NoBorderEntryRenderer).
    /// </summary>
    public class NoBorderEntry : Entry
    {
    }
}

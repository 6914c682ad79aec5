/*
 * Defines three precision modes, with implicit values 0, 1 and 2 in the order listed.
 */
namespace Zalvadex.Mobile.Client.Droid.Views
{
    public enum Precision
    {
        Standard,
        Half,
        Exact
    }
}

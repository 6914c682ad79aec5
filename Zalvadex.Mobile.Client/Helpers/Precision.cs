/*
 * Three precision levels: Standard, Half and Exact, with no behavior here.
 */
namespace Zalvadex.Mobile.Client.Helpers
{
    public enum Precision
    {
        Standard,
        Half,
        Exact
    }
}

/*
 * Three horizontal alignment choices: Left, Center and Right.
 */
namespace Zalvadex.Mobile.Client.Helpers
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }
}

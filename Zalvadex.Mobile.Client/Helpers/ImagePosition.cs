/*
 * Four sides for placing an image: left, top, right, bottom.
 */
namespace Zalvadex.Mobile.Client.Helpers
{
    public enum ImagePosition
    {
        Left,
        Top,
        Right,
        Bottom
    }
}

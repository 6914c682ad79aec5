/*
 * Defines rating view orientations; Horizontal, with value 0, is its only member.
 */
namespace Zalvadex.Mobile.Client.Droid.Views
{
    public enum RatingViewOrientation
    {
        Horizontal
    }
}

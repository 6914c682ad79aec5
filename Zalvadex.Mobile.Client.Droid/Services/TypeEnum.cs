/*
 * Defines order action codes with explicit values starting at 1, so 0 matches no member.
 */
namespace Zalvadex.Mobile.Client.Droid.Services
{
    enum TypeEnum
    {
        CreateOrder = 1,
        UpdateOrder = 2,
        CancelOrder = 3
    }
}

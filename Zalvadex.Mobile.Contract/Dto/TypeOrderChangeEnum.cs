/*
 * Kinds of order change, numbered from 1, so 0 has no name.
 */
namespace Zalvadex.Mobile.Contract.Dto
{
    public enum TypeOrderChangeEnum 
    {
        CreateOrder = 1,
        UpdateOrder = 2,
        CancelOrder = 3
    }
}

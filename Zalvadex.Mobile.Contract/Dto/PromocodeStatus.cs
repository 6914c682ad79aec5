/*
 * Int-backed promocode states, numbered 0 to 3 starting from Draft.
 */
namespace Zalvadex.Mobile.Contract.Dto
{
    public enum PromocodeStatus
    {
        Draft = 0,
        Active = 1,
        Inactive = 2,
        Deleted = 3
    }
}

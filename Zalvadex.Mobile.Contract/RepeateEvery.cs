/*
 * Order repeat schedule in which Once is zero and therefore the default.
 */
namespace Zalvadex.Mobile.Contract
{
    public enum RepeateEvery
    {
        Once = 0,

        EveryWeek = 1,

        Every2Weeks = 2,

        EveryMonth = 3
    }
}

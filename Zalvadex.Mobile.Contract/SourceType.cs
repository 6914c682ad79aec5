/*
 * Where an order came from, with Crm as zero and therefore the default.
 */
namespace Zalvadex.Mobile.Contract
{
    public enum SourceType
    {
        Crm,
        Mobile,
        WebSite
    }
}

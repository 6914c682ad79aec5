/*
 * Named region with a nullable id, not derived from Identity.
 */
namespace Zalvadex.Mobile.Contract.Dto
{
    public class RegionInfo
    {
        public int? Id { get; set; }

        public string Name { get; set; }
    }
}

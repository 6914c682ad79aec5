/*
 * Employee profile that adds a company id, role, position and creation flag to ProfileInfo. None
 * of these properties carries a serialization attribute.
 */
namespace Zalvadex.Mobile.Contract.Dto
{
    public class EmployeeInfo : ProfileInfo
    {
        public int CompanyId { get; set; }
        /// <summary>
        /// admin / operator / manager
        /// </summary>
        public string Role { get; set; }
        public string Position { get; set; }
        public bool IsCreated { get; set; }
    }
}

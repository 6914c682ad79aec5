/*
 * Person plus credential fields, which lack JSON name attributes and so serialize under their C#
 * names.
 */
namespace Zalvadex.Mobile.Contract.Dto
{
    public class ProfileInfo : PersonInfo
    {
        public string Password { get; set; }

        public string PasswordHash { get; set; }

        public string PrivateKey { get; set; }

    }
}


/*
 * Authentication data made of a user name and a password salt value, with an empty default
 * constructor.
 */
namespace Zalvadex.Mobile.Contract.Dto
{
    /// <summary>
    /// Данные для аутентификации
    /// </summary>
    public class LoginInfo
    {
        public LoginInfo()
        {
        }

        public string UserName { get; set; }

        public string PasswordSalt { get; set; }
    }
}

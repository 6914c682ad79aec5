/*
 * Contract to register, check or remove notification-hub registration for a user guid.
 */
namespace Zalvadex.Mobile.Client.Services {
    public interface INotificationHubRegistrator {
        void Register(string userGUID);
        void Unregister();
        void CheckRegistration(string userGUID);
    }

}

/*
 * Implements INotificationHubRegistrator on Android by forwarding each call to
 * PushHandlerService's static methods with the application context, so callers need no Android
 * Context.
 */
using WindowsAzure.Messaging;
using Android.App;
using Android.Content;
namespace Zalvadex.Mobile.Client.Droid.Services
{
	public class NotificationHubRegistrator : Zalvadex.Mobile.Client.Services.INotificationHubRegistrator
	{
		public NotificationHubRegistrator() { }

		public void Register(string userGUID)
		{
			PushHandlerService.Register(Application.Context, userGUID);
		}

		public void Unregister()
		{
			PushHandlerService.Unregister(Application.Context);
		}

		public void CheckRegistration(string userGUID)
		{
			PushHandlerService.CheckRegistration(Application.Context, userGUID);
		}
	}
}

/*
 * Holds the notification hub name, sender ID and listen connection string as compile-time
 * constants for the Android client.
 */
namespace Zalvadex.Mobile.Client.Droid
{
    public static class Constants
    {
        public const string NotificationHubName = "zalvadex.customer";

        //Fill in your credentials:
        public const string SenderID = "YOUR_SENDER_ID";
        public const string ListenConnectionString = "Endpoint=sb://YOUR_NAMESPACE.servicebus.windows.net/;SharedAccessKeyName=YOUR_KEY_NAME;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
    }
}

using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.Messages
{
	/// <summary>
	/// Message keys for MessagingCenter. NavigationService listens for GoBack and ShowMenu and
	/// sends GoBackDone once a back navigation finishes.
	/// </summary>
	public static class GlobalMessages
	{
		public static string GoBack = "GoBack";

		public static string GoBackDone = "GoBackDone";

		public static string ShowMenu = "ShowMenu";

		public static string OnResume = "Resume";

		public static string OnSleep = "Sleep";

		public static string OnLoggenIn = "LoggedIn";

		public static string OnLoggenOut = "LoggedOut";

		public static string OnOrderNotification = "OrderNotification";

		public static string RefreshUserProfile = "RefreshUserProfile";

		public static string Unauthorized = "Unauthorized";

		public static string ConnectFailure = "ConnectFailure";
	}

	/// <summary>
	/// Payload naming the order a notification refers to.
	/// </summary>
	public class OrderNotificationArguments
	{
		public string OrderId { get; set; }
	}
}

using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Zalvadex.Mobile.Control.Resx
{
    /// <summary>
    /// Strongly typed access to AppResources.resx (the app's texts, in Russian).
    /// </summary>
    public class AppResources
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("Zalvadex.Mobile.Control.Resx.AppResources", typeof(AppResources).GetTypeInfo().Assembly));

        public static CultureInfo Culture { get; set; }

        public static string ActivationFailed => ResourceManager.GetString("ActivationFailed", Culture);
        public static string BathsPluralGenitive => ResourceManager.GetString("BathsPluralGenitive", Culture);
        public static string BathsSingleGenitive => ResourceManager.GetString("BathsSingleGenitive", Culture);
        public static string DefaultQuery => ResourceManager.GetString("DefaultQuery", Culture);
        public static string FAQ => ResourceManager.GetString("FAQ", Culture);
        public static string FirstName => ResourceManager.GetString("FirstName", Culture);
        public static string FlatCleaning => ResourceManager.GetString("FlatCleaning", Culture);
        public static string HourLabelPlural => ResourceManager.GetString("HourLabelPlural", Culture);
        public static string HourLabelSingle => ResourceManager.GetString("HourLabelSingle", Culture);
        public static string IncorrectLoginOrPassword => ResourceManager.GetString("IncorrectLoginOrPassword", Culture);
        public static string LastName => ResourceManager.GetString("LastName", Culture);
        public static string Loading => ResourceManager.GetString("Loading", Culture);
        public static string MyOrders => ResourceManager.GetString("MyOrders", Culture);
        public static string NotificationTaskCanceled => ResourceManager.GetString("NotificationTaskCanceled", Culture);
        public static string NotificationTaskCreated => ResourceManager.GetString("NotificationTaskCreated", Culture);
        public static string NotificationTaskUpdated => ResourceManager.GetString("NotificationTaskUpdated", Culture);
        public static string OncePer2Week => ResourceManager.GetString("OncePer2Week", Culture);
        public static string OncePerMonth => ResourceManager.GetString("OncePerMonth", Culture);
        public static string OncePerWeek => ResourceManager.GetString("OncePerWeek", Culture);
        public static string One => ResourceManager.GetString("One", Culture);
        public static string PersonalArea => ResourceManager.GetString("PersonalArea", Culture);
        public static string RepeateEvery2Weeks => ResourceManager.GetString("RepeateEvery2Weeks", Culture);
        public static string RepeateEveryMonth => ResourceManager.GetString("RepeateEveryMonth", Culture);
        public static string RepeateEveryWeek => ResourceManager.GetString("RepeateEveryWeek", Culture);
        public static string RepeateOnce => ResourceManager.GetString("RepeateOnce", Culture);
        public static string RepeateOnceFeminitive => ResourceManager.GetString("RepeateOnceFeminitive", Culture);
        public static string RoomsPluralGenitive => ResourceManager.GetString("RoomsPluralGenitive", Culture);
        public static string RoomsSingleGenitive => ResourceManager.GetString("RoomsSingleGenitive", Culture);
        public static string SelectDateMessage => ResourceManager.GetString("SelectDateMessage", Culture);
        public static string TermsOfUseHtml => ResourceManager.GetString("TermsOfUseHtml", Culture);
        public static string YourOrderSend => ResourceManager.GetString("YourOrderSend", Culture);
        public static string CancelOrder => ResourceManager.GetString("CancelOrder", Culture);
        public static string CancelOrderQuestion => ResourceManager.GetString("CancelOrderQuestion", Culture);
        public static string Yes => ResourceManager.GetString("Yes", Culture);
        public static string No => ResourceManager.GetString("No", Culture);
        public static string Currency => ResourceManager.GetString("Currency", Culture);
    }
}

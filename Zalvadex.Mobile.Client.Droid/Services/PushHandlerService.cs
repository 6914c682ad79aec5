/*
 * Links this device to a notification hub through GCM and turns incoming pushes into system
 * notifications. Register keeps the user id in the static UserGUID and starts GCM registration.
 * GCM then calls OnRegistered, which clears the hub's registrations for the new registration id
 * and registers a template tagged with the user id. OnMessage reads the template's extras,
 * deserializes the data field into a NotificationModel and posts a notification that opens
 * SplashActivity with the order id.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Util;
using Gcm.Client;
using WindowsAzure.Messaging;
using System.Collections.Generic;
using Android.OS;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Control.Resx;
using Android.Media;
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Client.Droid.Services
{
	/// <summary>
	/// Shape of the JSON in a message's data field; InternalId, OrderId, OrderStatus and
	/// OrderDateTime are read when the notification is built.
	/// </summary>
	class NotificationModel : Identity
	{
		public string InternalId { get; set; }
		public string OrderId { get; set; }
		public OrderStatus OrderStatus { get; set; }
		public DateTime? OrderDateTime { get; set; }
	}

	[BroadcastReceiver(Permission = Gcm.Client.Constants.PERMISSION_GCM_INTENTS)]
	[IntentFilter(new[] { Intent.ActionBootCompleted })]
	[IntentFilter(new[] { Gcm.Client.Constants.INTENT_FROM_GCM_MESSAGE }, Categories = new[] { "@PACKAGE_NAME@" })]
	[IntentFilter(new[] { Gcm.Client.Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK }, Categories = new[] { "@PACKAGE_NAME@" })]
	[IntentFilter(new[] { Gcm.Client.Constants.INTENT_FROM_GCM_LIBRARY_RETRY }, Categories = new[] { "@PACKAGE_NAME@" })]

	public class PushNotificationsBroadcastReceiver : GcmBroadcastReceiverBase<PushHandlerService>
	{
		// Used both by GcmClient.Register and by the service's base constructor, so both work with
		// the same sender list.
		public static string[] SENDER_IDS = new string[] { "<GCM_SENDER_ID>" };

		public const string TAG = "PushNotificationsBroadcastReceiver-GCM";
	}

	[Service]
	public class PushHandlerService : GcmServiceBase
	{
		const string NotificationHubPath = "customer-hub";
		const string ConnectionString = "Endpoint=sb://notifications.example/;SharedAccessKeyName=DefaultFullSharedAccessSignature;SharedAccessKey=<SHARED_ACCESS_KEY>";
		const string TemplateName = "commom";
		/// <summary>
		/// The hub replaces each $(name) with the property of that name on the notification being
		/// sent; the keys of the resulting data object arrive as the intent extras that OnMessage
		/// reads.
		/// </summary>
		const string TemplateBody = "{\"data\":{\"type\":\"$(type)\",\"message\":\"$(message)\",\"title\":\"$(title)\",\"data\":\"$(data)\"}}";

		/// <summary>
		/// Static, so the value set by Register is still there when GCM calls back later; null
		/// after Unregister, or in a process where Register has not run.
		/// </summary>
		static string UserGUID { get; set; }

		public PushHandlerService() : base(PushNotificationsBroadcastReceiver.SENDER_IDS)
		{
			Log.Info(PushNotificationsBroadcastReceiver.TAG, "PushHandlerService() constructor");
		}

		public static void Register(Context context, string userGUID)
		{
			UserGUID = userGUID;
			GcmClient.Register(context, PushNotificationsBroadcastReceiver.SENDER_IDS);
		}

		public static void Unregister(Context context)
		{
			UserGUID = null;
			GcmClient.UnRegister(context);
		}

		public static void CheckRegistration(Context context, string userGUID)
		{
			// A device that is already registered returns at once, so UserGUID is not updated in
			// that case.
			if (GcmClient.IsRegistered(context) == true)
			{
				return;
			}
			UserGUID = null;
			Register(context, userGUID);
		}

		protected override void OnRegistered(Context context, string registrationId)
		{
			Log.Verbose(PushNotificationsBroadcastReceiver.TAG, "GCM Registered: " + registrationId);

			NotificationHub hub = new NotificationHub(NotificationHubPath, ConnectionString, context);

			try
			{
				// Clearing earlier registrations for this id first keeps a previous user's tag off
				// the new registration; a failure is only logged, and registration goes on.
				hub.UnregisterAll(registrationId);
			}
			catch (Exception ex)
			{
				Log.Error(PushNotificationsBroadcastReceiver.TAG, ex.Message);
			}

			List<string> allTags = new List<string>();
			// In a process that GCM starts by itself (a token refresh, a reboot) Register has not
			// run, so the signed-in user's id is read where sign-in kept it.
			allTags.Add(UserGUID ?? new Zalvadex.Mobile.Client.Api.Service.ClientServiceApi().UserGuid);

			try
			{
				hub.RegisterTemplate(registrationId, TemplateName, TemplateBody, allTags.ToArray());
			}
			catch (Exception ex)
			{
				Log.Error(PushNotificationsBroadcastReceiver.TAG, ex.Message);
			}
		}

		protected override void OnUnRegistered(Context context, string registrationId)
		{
			Log.Verbose(PushNotificationsBroadcastReceiver.TAG, "GCM Unregistered: " + registrationId);
			try
			{
				NotificationHub hub = new NotificationHub(NotificationHubPath, ConnectionString, context);
				hub.UnregisterAll(registrationId);
				Log.Verbose(PushNotificationsBroadcastReceiver.TAG, "HUB Unregistered: " + registrationId);
			}
			catch (Exception ex)
			{
				Log.Error(PushNotificationsBroadcastReceiver.TAG, ex.Message);
			}
		}

		protected override void OnMessage(Context context, Intent intent)
		{
			Log.Info(PushNotificationsBroadcastReceiver.TAG, "GCM Message Received!");

			var msg = new StringBuilder();

			if (intent != null && intent.Extras != null)
			{
				foreach (var key in intent.Extras.KeySet())
					msg.AppendLine(key + "=" + intent.Extras.Get(key));
			}

			// A missing type converts to 0, and "2" gives enum value 2; non-numeric text or a
			// value above 255 throws out of OnMessage.
			string title = intent.Extras.GetString("title");
			string data = intent.Extras.GetString("data");
			var type = (TypeOrderChangeEnum)(Convert.ToByte(intent.Extras.GetString("type")));

			CreateTaskNotification(type, title, data, context);
		}

		void CreateTaskNotification(TypeOrderChangeEnum type, string title, string data, Context context)
		{
			try
			{
				NotificationModel notification = null;
				// No data, or JSON that deserializes to null, ends here and no notification is
				// shown.
				if (data != null)
				{
					notification = JsonConvert.DeserializeObject<NotificationModel>(data);
				}
				if (notification == null)
					return;

				var notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;

				var bundle = new Bundle();
				bundle.PutString("orderGuid", notification.OrderId ?? "");
				var intent = new Intent(this, typeof(SplashActivity));
				intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
				intent.PutExtras(bundle);
				// The request code combines the order id's hash with the change type, so each
				// order and change type gets its own PendingIntent, and UpdateCurrent refreshes
				// the extras of a matching one. With no OrderId, the hash part is 64.
				var pendingIntent = PendingIntent.GetActivity(this, 31 * (notification.OrderId?.GetHashCode() ?? 64) + type.GetHashCode(), intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.OneShot);
				// Replaces the incoming title with InternalId, a colon and the order time in local
				// time as day.month.year hour:minute; with no OrderDateTime, only the id and the
				// colon remain.
				title = notification.InternalId + ": " + notification.OrderDateTime?.ToLocalTime().ToString("dd.MM.yyyy H:mm ");
				string text = TranslateNotificationTitle(type);
				var builder = new Notification.Builder(this)
					.SetExtras(bundle)
					.SetContentIntent(pendingIntent)
					.SetContentTitle(title)
					.SetContentText(text)
					.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification));
				// Lollipop and later use the nicon_tr drawable and earlier versions use nicon,
				// both looked up by name in the app's package.
				builder.SetSmallIcon(Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop ? Resources.GetIdentifier("nicon_tr", "drawable", context.PackageName) : Resources.GetIdentifier("nicon", "drawable", context.PackageName));


				var notify = builder.Build();
				notify.Flags = NotificationFlags.AutoCancel;
				// The id uses OrderStatus rather than the change type, so a later message for the
				// same order and status replaces the notification already shown instead of adding
				// another.
				notificationManager.Notify(31 * (notification.OrderId?.GetHashCode() ?? 64) + notification.OrderStatus.GetHashCode(), notify);
			}
			catch (Exception ex)
			{
				var message = ex.Message;
			}
		}

		string TranslateNotificationTitle(TypeOrderChangeEnum type)
		{
			// Any other change type is shown with the update text.
			switch (type)
			{
				case TypeOrderChangeEnum.CreateOrder:
					return AppResources.NotificationTaskCreated;
				case TypeOrderChangeEnum.UpdateOrder:
					return AppResources.NotificationTaskUpdated;
				case TypeOrderChangeEnum.CancelOrder:
					return AppResources.NotificationTaskCanceled;
				default:
					return AppResources.NotificationTaskUpdated;
			}
		}

		protected override bool OnRecoverableError(Context context, string errorId)
		{
			Log.Warn(PushNotificationsBroadcastReceiver.TAG, "Recoverable Error: " + errorId);

			return base.OnRecoverableError(context, errorId);
		}

		protected override void OnError(Context context, string errorId)
		{
			Log.Error(PushNotificationsBroadcastReceiver.TAG, "GCM Error: " + errorId);
		}
	}
}

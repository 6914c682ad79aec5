// Stands in for Gcm.Client (the Google Cloud Messaging client): registering gives the device a
// registration id and, as GCM does, calls back the app's receiver, whose service gets OnRegistered;
// a message broadcast to the receiver reaches the service's OnMessage.
using System;
using Android.App;
using Android.Content;

namespace Gcm.Client
{
    public static class Constants
    {
        public const string PERMISSION_GCM_INTENTS = "@PACKAGE_NAME@.permission.C2D_MESSAGE";
        public const string INTENT_FROM_GCM_MESSAGE = "com.google.android.c2dm.intent.RECEIVE";
        public const string INTENT_FROM_GCM_REGISTRATION_CALLBACK = "com.google.android.c2dm.intent.REGISTRATION";
        public const string INTENT_FROM_GCM_LIBRARY_RETRY = "com.google.android.gcm.intent.RETRY";
        public const string EXTRA_REGISTRATION_ID = "registration_id";
        public const string EXTRA_UNREGISTERED = "unregistered";
    }

    public static class GcmClient
    {
        static string registrationId;

        public static void Register(Context context, params string[] senderIds)
        {
            // The id is made locally and senderIds is ignored. Gcm.Client instead asks Google's
            // servers and receives the id later at the receiver.
            registrationId ??= "gcm-" + Guid.NewGuid().ToString("N");
            context.SendBroadcast(new Intent(Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK).PutExtra(Constants.EXTRA_REGISTRATION_ID, registrationId));
        }

        public static void UnRegister(Context context)
        {
            var old = registrationId;
            registrationId = null;
            context.SendBroadcast(new Intent(Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK).PutExtra(Constants.EXTRA_UNREGISTERED, old));
        }

        public static bool IsRegistered(Context context) => registrationId != null;
    }

    public abstract class GcmBroadcastReceiverBase<TService> : BroadcastReceiver where TService : GcmServiceBase, new()
    {
        /// <summary>
        /// The intent is handled at once on a newly built service object instead of the system
        /// starting the service, as Gcm.Client does.
        /// </summary>
        public override void OnReceive(Context context, Intent intent) => new TService().HandleIntent(intent);
    }

    public abstract class GcmServiceBase : IntentService
    {
        protected GcmServiceBase(params string[] senderIds)
        {
        }

        protected override void OnHandleIntent(Intent intent)
        {
            if (intent.Action == Constants.INTENT_FROM_GCM_MESSAGE)
                OnMessage(this, intent);
            else if (intent.Action != Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK)
                return;
            else if (intent.Extras.ContainsKey(Constants.EXTRA_UNREGISTERED))
                OnUnRegistered(this, intent.GetStringExtra(Constants.EXTRA_UNREGISTERED));
            else
                OnRegistered(this, intent.GetStringExtra(Constants.EXTRA_REGISTRATION_ID));
        }

        protected abstract void OnRegistered(Context context, string registrationId);
        protected abstract void OnUnRegistered(Context context, string registrationId);
        protected abstract void OnMessage(Context context, Intent intent);
        protected abstract void OnError(Context context, string errorId);
        protected virtual bool OnRecoverableError(Context context, string errorId) => true;
    }
}

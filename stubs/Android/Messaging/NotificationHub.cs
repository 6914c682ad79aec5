// Stands in for WindowsAzure.Messaging (the Azure Notification Hubs client): the hub's side is kept
// here, as the list of registrations with their device handle, template and tags.
using System.Collections.Generic;
using Android.Content;

namespace WindowsAzure.Messaging
{
    public class Registration
    {
        public string NotificationHubPath { get; internal set; }
        public string PNSHandle { get; internal set; }
        public IList<string> Tags { get; internal set; }
    }

    public class TemplateRegistration : Registration
    {
        public string TemplateName { get; internal set; }
        public string Template { get; internal set; }
    }

    public class NotificationHub : Java.Lang.Object
    {
        static readonly List<Registration> registrations = new List<Registration>();
        readonly string path;

        /// <summary>
        /// connectionString and context are ignored and nothing goes over the network. The Azure
        /// client, by contrast, sends each registration to the hub service.
        /// </summary>
        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
            path = notificationHubPath;
        }

        /// <summary>The hub's registrations (a copy).</summary>
        public static IReadOnlyList<Registration> Registrations
        {
            get { lock (registrations) return registrations.ToArray(); }
        }

        public TemplateRegistration RegisterTemplate(string pnsHandle, string templateName, string template, params string[] tags)
        {
            var registration = new TemplateRegistration { NotificationHubPath = path, PNSHandle = pnsHandle, TemplateName = templateName, Template = template, Tags = new List<string>(tags) };
            lock (registrations)
            {
                registrations.RemoveAll(r => r.NotificationHubPath == path && r.PNSHandle == pnsHandle && (r as TemplateRegistration)?.TemplateName == templateName);
                registrations.Add(registration);
            }
            return registration;
        }

        public void UnregisterAll(string pnsHandle)
        {
            lock (registrations) registrations.RemoveAll(r => r.NotificationHubPath == path && r.PNSHandle == pnsHandle);
        }
    }
}

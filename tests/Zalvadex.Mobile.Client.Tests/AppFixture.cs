using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;
using Zalvadex.Mobile.ApiServer;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.Tests
{
    /// <summary>
    /// The API server replacement on a free 127.0.0.1 port, settings in a temp file, headless
    /// Xamarin.Forms; app code runs on the UI thread (Android.App.MainThread). The Droid tests link this file.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public const string Phone = "375291234567";
        public const string Password = "secret1";

        private static WebApplication _server;
        private static string _url;

        public AppFixture()
        {
            Environment.SetEnvironmentVariable("ZALVADEX_SETTINGS_FILE", Path.Combine(Path.GetTempPath(), "zalvadex-tests-" + Guid.NewGuid().ToString("N") + ".txt"));
            _server = ApiServerHost.Start("http://127.0.0.1:0");
            _url = _server.Urls.First();
            Environment.SetEnvironmentVariable("ZALVADEX_API_URI", _url + "/");
            Ui(() => Forms.Init(new Android.Content.Context(), null));
        }

        public static void Ui(Action action) => MainThread.Run(action);

        public static T Ui<T>(Func<Task<T>> action)
        {
            var result = default(T);
            MainThread.Run(async () => result = await action());
            return result;
        }

        public static ClientServiceApi ServiceApi => SimpleIoc.Default.GetInstance<ClientServiceApi>();

        public static ClientApp StartApp()
        {
            ClientApp app = null;
            Ui(() => app = new ClientApp());
            return app;
        }

        /// <summary>Signs the seeded customer in (or out) as the settings keep it.</summary>
        public static void SignIn(bool signedIn = true)
        {
            var service = new ClientServiceApi();
            Ui(async () =>
            {
                await service.SignOut();
                if (signedIn)
                    await service.SignIn(new LoginInfo { UserName = Phone, PasswordSalt = Password });
            });
        }

        /// <summary>Stops the server and (unless start is false) starts it again on the same address with fresh seeded state.</summary>
        public static void RestartServer(bool start = true)
        {
            _server?.StopAsync().Wait();
            _server = start ? ApiServerHost.Start(_url) : null;
        }

        public void Dispose() => _server?.StopAsync().Wait();
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}

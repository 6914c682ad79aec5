using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.AspNetCore.Builder;
using Xunit;
using Zalvadex.Mobile.ApiServer;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.Droid.Tests
{
    /// <summary>
    /// The API server replacement on a free 127.0.0.1 port, settings in a temp file; the app is
    /// started as the device does it: the launcher activity on the UI thread (Android.App.MainThread).
    /// </summary>
    public class DeviceFixture : IDisposable
    {
        public const string Phone = "375291234567";
        public const string Password = "secret1";

        private readonly WebApplication _server;

        public DeviceFixture()
        {
            Environment.SetEnvironmentVariable("ZALVADEX_SETTINGS_FILE", Path.Combine(Path.GetTempPath(), "zalvadex-droid-tests-" + Guid.NewGuid().ToString("N") + ".txt"));
            _server = ApiServerHost.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("ZALVADEX_API_URI", _server.Urls.First() + "/");
            Ui(() => Xamarin.Forms.Forms.Init(Application.Context, null));
        }

        public static void Ui(Action action) => MainThread.Run(action);

        public static T Ui<T>(Func<Task<T>> action)
        {
            var result = default(T);
            MainThread.Run(async () => result = await action());
            return result;
        }

        public static ClientServiceApi ServiceApi => SimpleIoc.Default.GetInstance<ClientServiceApi>();

        /// <summary>Signs the seeded customer in or out (as the settings keep it), then starts the app afresh from the launcher.</summary>
        public static ClientApp Launch(bool signedIn)
        {
            var service = new ClientServiceApi();
            Ui(async () =>
            {
                await service.SignOut();
                if (signedIn)
                    await service.SignIn(new LoginInfo { UserName = Phone, PasswordSalt = Password });
            });
            Ui(ActivitySystem.ForceStop);
            Ui(() => ActivitySystem.Launch(typeof(SplashActivity).Assembly));
            return (ClientApp)Xamarin.Forms.Application.Current;
        }

        public void Dispose() => _server.StopAsync().Wait();
    }

    [CollectionDefinition("device")]
    public class DeviceCollection : ICollectionFixture<DeviceFixture>
    {
    }
}

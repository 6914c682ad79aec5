/*
 * Sets up the app's dependency container and exposes each registered view model and service as a
 * property that XAML bindings can read. The constructor first makes CommonServiceLocator resolve
 * from SimpleIoc.Default, then registers the page view models and the shared models and services,
 * and finally calls NavigationService.Init. Every property getter asks ServiceLocator.Current for
 * its type on each read. SimpleIoc hands back the same default instance for a type on repeated
 * requests, so all bindings share one object per type. The constructor must therefore run before
 * any property is read.
 */
using CommonServiceLocator;
using Zalvadex.Mobile.Client.Api.Service;
using Zalvadex.Mobile.Client.Services;
using Zalvadex.Mobile.Client.ViewModel;

namespace Zalvadex.Mobile.Client
{
    /// <summary>
    ///     This class contains static references to all the view models in the
    ///     application and provides an entry point for the bindings.
    /// </summary>
    public class ClientAppLocator
    {
        public ClientAppLocator()
        {
            // This provider has to be set before any getter below runs, because each getter goes
            // through ServiceLocator.Current, which fails until a provider is set.
            ServiceLocator.SetLocatorProvider(
                () => GalaSoft.MvvmLight.Ioc.SimpleIoc.Default);

            /*
             * Register Pages for Application
             */
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<ClientMenuPageViewModel>();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<SignInPageViewModel>();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<SignInVerificationPageViewModel>();
            // ClientMenuPageViewModel is already registered a few lines above; SimpleIoc ignores a
            // second registration of the same class, so this line changes nothing.
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<ClientMenuPageViewModel>();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<MainPageViewModel>();
            // ClientPagesStack and ClientCommonModel are registered like the view models, so the
            // PagesStack and Common properties hand every caller the same shared instance.
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<ClientPagesStack>();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<ClientCommonModel>();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<CustomerProfileViewModel>();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<ExtraServicesPageViewModel>();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<SlotsPageViewModel>();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<OrderInfoPageViewModel>();
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<NavigationService>();
            // Runs last, after the locator provider is set and every type above is registered, so
            // anything it resolves through the container is already there.
            NavigationService.Init();
        }

        /// <summary>
        /// The property's type is the interface, but it resolves by the concrete ClientServiceApi
        /// class, so the registration has to be made under that class and not under
        /// IClientServiceApi.
        /// </summary>
        public IClientServiceApi ClientServiceApi
        {
            // ClientServiceApi is not registered in this constructor: ClientApp registers it
            // before it creates this locator.
            get { return ServiceLocator.Current.GetInstance<ClientServiceApi>(); }
        }

        public NavigationService NavigationService
        {
            get { return ServiceLocator.Current.GetInstance<NavigationService>(); }
        }

        /*
         * Add properties corresponding to pages
         * registered for use.
         */

        public SignInPageViewModel SignIn
        {
            get { return ServiceLocator.Current.GetInstance<SignInPageViewModel>(); }
        }

        public SignInVerificationPageViewModel SignInVerification
        {
            get { return ServiceLocator.Current.GetInstance<SignInVerificationPageViewModel>(); }
        }

        public MainPageViewModel Main
        {
            get { return ServiceLocator.Current.GetInstance<MainPageViewModel>(); }
        }

        public ExtraServicesPageViewModel ExtraServices
        {
            get { return ServiceLocator.Current.GetInstance<ExtraServicesPageViewModel>(); }
        }

        public SlotsPageViewModel Slots
        {
            get { return ServiceLocator.Current.GetInstance<SlotsPageViewModel>(); }
        }

        public OrderInfoPageViewModel OrderInfo
        {
            get { return ServiceLocator.Current.GetInstance<OrderInfoPageViewModel>(); }
        }

        public ClientMenuPageViewModel Menu
        {
            get { return ServiceLocator.Current.GetInstance<ClientMenuPageViewModel>(); }
        }

        /// <summary>
        /// Like every getter here, this resolves again on each read rather than caching, so it
        /// always returns the container's current default instance.
        /// </summary>
        public ClientPagesStack PagesStack
        {
            get { return ServiceLocator.Current.GetInstance<ClientPagesStack>(); }
        }

        public ClientCommonModel Common
        {
            get { return ServiceLocator.Current.GetInstance<ClientCommonModel>(); }
        }

        public CustomerProfileViewModel CustomerProfile
        {
            get { return ServiceLocator.Current.GetInstance<CustomerProfileViewModel>(); }
        }

        public static void Cleanup()
        {
        }
    }
}

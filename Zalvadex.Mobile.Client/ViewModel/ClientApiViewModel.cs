/*
 * Base class for the client view models: the constructor keeps the given ClientServiceApi in the
 * interface-typed _SecureService field, and ClientService casts that field back to
 * ClientServiceApi.
 */
using GalaSoft.MvvmLight;
using JetBrains.Annotations;
using Zalvadex.Mobile.Api.Service;
using Zalvadex.Mobile.Client.Api.Service;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class ClientApiViewModel : ViewModelBase
    {
        protected ISecureServiceApi _SecureService;

        public ClientApiViewModel([NotNull] ClientServiceApi clientService)
        {
            _SecureService = clientService;
        }

        [NotNull]
        public ClientServiceApi ClientService
        {
            get { return (ClientServiceApi) _SecureService; }
        }
    }
}

/*
 * Declares the sign-out and the two credential members that the service client stores at sign-in.
 */
using Zalvadex.Mobile.Contract.Response;
using Zalvadex.Mobile.Contract.Dto;
using System.Threading.Tasks;

namespace Zalvadex.Mobile.Api.Service
{
    public interface ISecureServiceApi
    {
        Task SignOut();

        string UserGuid { get; set; }
        string PrivateKey { get ; set; }
    }
}

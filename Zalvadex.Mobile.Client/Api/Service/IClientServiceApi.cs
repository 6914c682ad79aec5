/*
 * Declares the client API the app depends on. It covers the stored user guid, sign-in by login
 * info or by guid and pincode, and sign-out. It also has asynchronous calls for the service tree,
 * the profile, favorite executives, order slots, promo codes, and adding, updating, fetching,
 * paging and cancelling orders.
 */
using System.Threading.Tasks;
using Zalvadex.Mobile.Contract.Response;
using Zalvadex.Mobile.Contract.Dto;
using System.Collections.Generic;

namespace Zalvadex.Mobile.Client.Api.Service
{
    public interface IClientServiceApi
    {
        string UserGuid { get; set; }

        Task<Identity> UpdateUserProfile(CustomerCardInfoUpdate profile);

        Task<CreateSessionResponseResult> SignIn(LoginInfo loginInfo);
        /// <summary>
        /// ClientServiceApi implements this overload by storing the guid and private key on
        /// success.
        /// </summary>
        Task<ActivateAccountResponse> SignIn(string guid, string pincode);
        Task SignOut();
        Task<ServiceTree[]> GetAllSevicesTree();
        Task<CustomerCardInfo> GetProfile();
        Task<OrderExecutivesSlotsResult[]> FindOrderSlots(OrdersSlotsBindingModel seachExecutivesParams);
        Task<Identity> GetAnyFavoriteExutive(string categoryId);
        /// <summary>
        /// orderId and executiveId are optional and default to null.
        /// </summary>
        Task<List<FavoriteExecutive>> GetFavoriteExutives(string categoryId, string address, long duration, long startTime, long endTime, string orderId = null, string executiveId = null);
        /// <summary>
        /// pageSize defaults to 10 when omitted.
        /// </summary>
        Task<GetOrderCardsResult> GetOrders(int page, int mns, int mxs, int pageSize = 10);
        Task<PromocodeInfo> GetPromoCodeInfo(string name);
        Task<PromocodeInfo> GetUserPromoCodeInfo(string name);
        Task<Identity> AddOrder(OrderModelDto order);
        Task<Identity> UpdateOrder(OrderModelDto order);
        Task<OrderCardInfo> GetOrder(string orderGuid);
        Task<bool> CancelOrder(string orderGuid);
    }
}

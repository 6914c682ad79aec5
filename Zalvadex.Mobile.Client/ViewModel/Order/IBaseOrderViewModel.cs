/*
 * Shared shape of an order view model. It holds a numeric Id and a string Guid, the main service,
 * time slots, user address, vacuum cleaner flag, promo code text and details, and an observable
 * collection of extra services.
 */
using System;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils;

namespace Zalvadex.Mobile.Client.ViewModel.Order {
	public interface IBaseOrderViewModel {
		Int32 Id { get; set; }
		string Guid { get; set; }
		MainServiceViewModel MainService { get; set; }
		OrderTimeSlotsViewModel TimeSlots { get; set; }
		UserOrderProfileViewModel UserAddress { get; set; }
		bool VacuumCleaner { get; set; }
		Promocode PromocodeInfo { get; set; }
		string PromoCode { get; set; }
		ObservableCollectionEx<ExtraServiceViewModel> ExtraServicesDictionary { get; set; }
	}
}

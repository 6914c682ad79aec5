/*
 * Extends the base order contract with read-only totals for price, time and full time. It adds
 * executor count, validity, status, source, written-off balance, and the service trees and infos
 * for rooms, baths, base and extras. Comment is settable, and CancelOrderHandler takes a boolean
 * answer.
 */
using System;
using System.Collections.Generic;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.ViewModel.Order {
	public interface IOrderViewModel : IBaseOrderViewModel {
		void CancelOrderHandler(bool answer);
		decimal TotalPrice { get; }
		decimal TotalTime { get; }
		Decimal FullTotalTime { get; }
		int ExecutorsCount { get; }
		bool IsValid { get; }
		OrderStatus Status { get; }
		string Comment { get; set; }
		List<ServiceTree> Services { get; }
		ServiceInfo RoomsService { get; }
		ServiceInfo BathsService { get; }
		List<ServiceTree> ExtraServices { get; }
		ServiceInfo BaseService { get; }
		SourceType Source { get; }
		decimal WrittenOffCustomerBalance { get; }
	}
}

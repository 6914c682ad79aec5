/*
 * Turns an order view model into the DTO sent for an order and computes the order's price and
 * duration totals. ToOrderModelDto reads the selected time slot and builds one sub-order per
 * executive in it, and GenerateOrderTasks and GenerateOrderTask expand each executive's services
 * into individual tasks. CalculateTotalPrice and CalculateTotalTime sum the base, rooms, baths and
 * extra services through OrderCalculator, which applies the promocode, periodicity discount and
 * rounding to tenths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;
using Zalvadex.Mobile.Client.Helpers;
using Zalvadex.Mobile.Client.Models;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.Extensions
{
	public static class OrderExtensions
	{
		public static OrderModelDto ToOrderModelDto(this IOrderViewModel vm)
		{
			var orderDto = new OrderModelDto
			{
				Guid = vm.Guid,
				CustomerGuid = vm.UserAddress.Profile.Guid,
				Comment = $"{(vm.VacuumCleaner ? Constants.VacuumCleaner : string.Empty)}{vm.Comment}",
				StartTimeUnixMs = (long)vm.TimeSlots.SelectedTimeSlot.Time.ToUniversalTime().Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds,
				Status = OrderStatus.Pending,
				Periodicity = vm.MainService.RepeateEvery,
				Source =
				string.IsNullOrEmpty(vm.Guid) ? SourceType.Mobile : vm.Source,
				OrderAddress = (AddressInfo)vm.UserAddress,
				ContactPersonFName = vm.UserAddress.FirstName.Value,
				ContactPersonLName = vm.UserAddress.LastName.Value,
				ContactPersonPhone = vm.UserAddress.Profile.Phone,
				PaymentPrice = vm.TotalPrice + vm.WrittenOffCustomerBalance,
				OrderDurationMs = (long)(vm.TotalTime * 1000) * 60 * 60,
				ExecutorCount = vm.TimeSlots.SelectedTimeSlot.Executives.DistinctBy(e=> e.Guid).Count(),
				WrittenOffCustomerBalance = vm.WrittenOffCustomerBalance,
                Promocode = vm.PromocodeInfo,
                SubOrders = vm.TimeSlots.SelectedTimeSlot.Executives.Select(executive => new SubOrders
				{
					Tasks = GenerateOrderTasks(executive).ToList(),
					Executor = new TasksExecutor
					{
						ExecutorId = executive.Guid
					}
				}).ToList()
			};
			return orderDto;
		}

		/// <summary>
		/// Gives one task per unit of each service, all scheduled at the executive's time: services
		/// A×2 and B×1 give three tasks.
		/// </summary>
		private static IEnumerable<OrdersTask> GenerateOrderTasks(ExecutiveSlotInfo executive)
		{
			var result = new List<OrdersTask>();
			foreach (var service in executive.Services)
			{
				result.AddRange(GenerateOrderTask(service, executive.ScheduledOnUnixMs));
			}

			return result;
		}

		private static IEnumerable<OrdersTask> GenerateOrderTask(ExecutiveSlotService service, double scheduledTime)
		{
			var result = new List<OrdersTask>();
			// A Count of zero or less adds no task for that service.
			for (var i = 0; i < service.Count; i++)
			{
				result.Add(new OrdersTask
				{
					Service = new Service
					{
						ServiceId = service.Guid
					},
					ScheduledOnUnixMs = scheduledTime
				});
			}

			return result;
		}

		/// <summary>
		/// Prices each present service with the same promocode and periodicity: the base service at
		/// count 1, rooms and baths by their counts, extras by each entry's Count. The written-off
		/// balance is subtracted at the end.
		/// </summary>
		public static decimal CalculateTotalPrice(this IOrderViewModel order)
		{
			var total = 0.0M;



			if (order.BaseService != null)
			{
				total += OrderCalculator.CalculatePriceService(order.BaseService, 1, order.PromocodeInfo, order.MainService.RepeateEvery);
			}

			if (order.RoomsService != null)
			{
				total += OrderCalculator.CalculatePriceService(order.RoomsService, order.MainService.RoomsCount,order.PromocodeInfo, order.MainService.RepeateEvery);
			}

			if (order.BathsService != null)
			{
				total += OrderCalculator.CalculatePriceService(order.BathsService, order.MainService.BathsCount, order.PromocodeInfo, order.MainService.RepeateEvery);
			}

			if (order.ExtraServicesDictionary != null)
			{
				total += order.ExtraServicesDictionary.Sum(x => OrderCalculator.CalculatePriceService(x.ServiceInfo, x.Count, order.PromocodeInfo, order.MainService.RepeateEvery));
			}

			total -= order.WrittenOffCustomerBalance;

			return total;
		}

		/// <summary>
		/// Adds service durations floored to tenths. For rooms and baths the per-unit time is
		/// floored before multiplying, so 0.75 × 3 gives 0.7 × 3 = 2.1. For extras the product is
		/// floored, so 0.75 × 3 = 2.25 gives 2.2.
		/// </summary>
		public static decimal CalculateTotalTime(this IOrderViewModel order)
		{
			var total = 0.0M;

			if (order.BaseService != null)
			{
				total += OrderCalculator.RoundDouble(order.BaseService.MinTime);
			}

			if (order.RoomsService != null)
			{
				total += OrderCalculator.RoundDouble(order.RoomsService.MinTime)*order.MainService.RoomsCount;
			}

			if (order.BathsService != null)
			{
				total += OrderCalculator.RoundDouble(order.BathsService.MinTime)*order.MainService.BathsCount;
			}

			if (order.ExtraServicesDictionary != null)
			{
				total +=
					order.ExtraServicesDictionary
						.Where(s => s.Alias != Constants.VbrAddKeysAlias)
						.Sum(
							x =>
								OrderCalculator.RoundDouble(x.MinTime*x.Count))
					;
			}

			return total;
		}
	}
}

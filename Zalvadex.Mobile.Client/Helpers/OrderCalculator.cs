/*
 * Price and time arithmetic for order services: percentage discounts raised by repeat frequency,
 * flooring to tenths, halving of time, and per-service pricing with a fixed or percentage
 * promocode.
 */
using System;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.Helpers
{
	public static class OrderCalculator
	{
		public const int HoursForTwoExecutors = 6;

		/// <summary>
		/// The repeat frequency adds to the percentage discount: weekly 15%, every two weeks 6%,
		/// monthly 3%, none otherwise. Price 100 with 10% weekly gives 100 × 0.75 = 75.
		/// </summary>
		public static decimal Discount(decimal price, decimal discount, RepeateEvery? repeateEvery)
		{
			switch (repeateEvery)
			{
				case RepeateEvery.EveryWeek:
					return price * (1 - discount - 0.15m);
				case RepeateEvery.Every2Weeks:
					return price * (1 - discount - 0.06m);
				case RepeateEvery.EveryMonth:
					return price*(1 - discount - 0.03m);
				default:
					return price*(1 - discount);
			}
		}

		// Округление до десятых 
		public static decimal RoundDouble(decimal value)
		{
			// Uses Floor, so negatives move down: -2.21 gives -2.3.
			return Math.Floor(value*10)/10;
		}

		//Округление для 2-го ТО; больше в большую сторону
		public static decimal RoundTurboTime(decimal value)
		{
			decimal result;
			// A fractional value is rounded up to the next whole number, then halved: 5.3 gives 3,
			// while 5 gives 2.5.
			if (Math.Floor(value) != value)
				result = (Math.Floor(value) + 1)/2;
			else
			{
				result = value/2;
			}
			return result;
		}

		public static decimal CalculatePriceService(ServiceInfo service, long count, Promocode promocode,
			RepeateEvery? repeateEvery)
		{
			var price = 0.0M;
			var discount = 0.0M;
			var absoluteDiscount = 0.0M;

			if (service == null)
				return price;

			if (promocode != null)
			{
				if (promocode.TypeId == PromocodeType.Fixed)
				{
					absoluteDiscount = promocode?.Value ?? 0.0M;
				}
				else
				{
					discount = (promocode?.Value ?? 0.0M)/100.0M;
				}
			}

			// A fixed promocode is taken off once, and only from the base service, whose count is
			// ignored. Other services use the percentage only, times count. For example, rate
			// 12.34, 10% and monthly gives 12.34 × 0.87 = 10.7358, floored to 10.7, × 3 = 32.1.
			if (service.Alias == Constants.VbrBasePriseAlias)
			{
				price = RoundDouble(Discount(service.HourlyRate, discount, repeateEvery)) - absoluteDiscount;
			}
			else
			{
				price = RoundDouble(Discount(service.HourlyRate, discount, repeateEvery))*count;
			}
			return price;
		}
	}
}

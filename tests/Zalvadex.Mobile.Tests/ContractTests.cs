/*
 * Pins how address DTOs judge completeness and render display and search text, and how an order
 * response maps onto an order card. Address cases use a fixed country and city, with Line1 as
 * dash-separated house, building and apartment and Line2 as entrance and floor. The order fixture
 * spans two suborders to show how tasks are flattened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Contract.Response;

namespace Zalvadex.Mobile.Tests
{
    public class AddressInfoTests
    {
        private static AddressInfo Address(string street, string line1, string line2) => new AddressInfo
        {
            Country = new CountryInfo { Name = "Беларусь" },
            City = new CityInfo { Name = "Минск" },
            Street = new StreetInfo { Name = street },
            Line1 = line1,
            Line2 = line2
        };

        /// <summary>
        /// Searching needs three dash-separated fields with a non-empty house: "12--" passes, while
        /// a bare "12" and a leading dash fail.
        /// </summary>
        [Theory]
        [InlineData("12--", true)]
        [InlineData("12", false)]
        [InlineData("-1-45", false)]
        public void IsEnoughToSearchNeedsAHouseInThreeFields(string line1, bool expected)
        {
            Assert.Equal(expected, Address("улица Ленина", line1, "-").IsEnoughToSearch());
        }

        /// <summary>
        /// The middle Line1 field may be empty, but a missing apartment or floor fails.
        /// </summary>
        [Theory]
        [InlineData("12--45", "3-5", true)]
        [InlineData("12-1-", "3-5", false)]
        [InlineData("12-1-45", "3-", false)]
        public void IsCompleteNeedsHouseApartmentEntranceAndFloor(string line1, string line2, bool expected)
        {
            Assert.Equal(expected, Address("улица Ленина", line1, line2).IsComplete());
        }

        [Fact]
        public void ShowableStringAbbreviatesTheStreetAndJoinsTheLines()
        {
            // The street word shrinks to ул., the country is dropped, the middle field becomes к1,
            // and entrance and floor get п. and эт. prefixes.
            Assert.Equal("Минск, ул. Ленина 12к1-45, п.3, эт.5", Address("улица Ленина", "12-1-45", "3-5").ToShowableString());
            // A malformed Line2 and empty fields leave just the house number.
            Assert.Equal("Минск, пр. Независимости 7", Address("проспект Независимости", "7--", "bad").ToShowableString());
            // With no street, only country and city remain, without the house.
            Assert.Equal("Беларусь, Минск", Address("", "7--", "-").ToShowableString());
        }

        [Fact]
        public void SearchStringDropsTheApartment()
        {
            // Search text is space-joined, keeps the country and drops the apartment.
            Assert.Equal("Беларусь Минск ул. Ленина 12к1", Address("улица Ленина", "12-1-45", "3-5").ToSearchString());
            Assert.Equal("Беларусь Минск ул. Ленина 12", Address("улица Ленина", "12--45", "3-5").ToSearchString());
            // The executives variant is comma-joined and keeps the street word unabbreviated.
            Assert.Equal("Беларусь, Минск, улица Ленина, 12", Address("улица Ленина", "12--45", "3-5").ToSearchExecutivesString());
        }
    }

    public class OrderCardInfoTests
    {
        private static GetOrderResponse Response() => new GetOrderResponse
        {
            Guid = "o1",
            StartTimeUnixMs = 86400000 + 10 * 3600000,
            OrderDurationMs = 7200000,
            PaymentPrice = 50.5,
            Status = 2,
            SubOrders = new List<SubOrder>
            {
                new SubOrder
                {
                    Executor = new GetExecutorResult { ExecutorId = "e1", FirstName = "Анна" },
                    Tasks = new[]
                    {
                        new GetTasksResult { Service = new GetServiceResult { ServiceId = "s1", Count = 2 } },
                        new GetTasksResult { Service = new GetServiceResult { ServiceId = "s2", Count = 1 } }
                    }
                },
                new SubOrder { Tasks = new[] { new GetTasksResult { Service = new GetServiceResult { ServiceId = "s1", Count = 3 } } } }
            }
        };

        [Fact]
        public void BuildsTimesPriceAndTasksWithTheirExecutors()
        {
            var card = new OrderCardInfo().FromResponse(Response());

            // DateTime equality ignores Kind, so these expect the Unix wall-clock time with no
            // local offset.
            Assert.Equal(new DateTime(1970, 1, 2, 10, 0, 0), card.DesiredStartTime);
            Assert.Equal(new DateTime(1970, 1, 2, 12, 0, 0), card.DesiredEndTime);
            Assert.Equal(50.5m, card.PaymentPrice);
            // Tasks are flattened in suborder order and each takes its suborder's executor; the
            // second suborder has none, giving a null Guid rather than a null executive.
            Assert.Equal(new[] { "e1", "e1", null }, card.Tasks.Select(t => t.Executive.Guid));
            Assert.Equal(new long?[] { 2, 1, 3 }, card.Tasks.Select(t => t.ServiceAmount));
            Assert.Equal(new[] { "s1", "s2", "s1" }, card.Tasks.Select(t => t.Service.Guid));
        }

        [Fact]
        public void FactPaymentWinsOverPaymentPrice()
        {
            var response = Response();
            // A set fact payment replaces the quoted 50.5.
            response.FactPayment = 42;

            Assert.Equal(42m, new OrderCardInfo().FromResponse(response).PaymentPrice);
        }

        [Fact]
        public void NullResponseGivesNull()
        {
            Assert.Null(new OrderCardInfo().FromResponse(null));
        }
    }
}

/*
 * Pins the client's pricing, input validation and form-field state rules as xUnit cases. Pricing
 * cases trace two shared service rates through recurrence discounts, promo codes, truncation to
 * tenths and turbo-time halving. The field view-model case runs one instance through a fixed
 * sequence of steps, so each assertion depends on the state the earlier steps left behind.
 */
using System.Collections.Generic;
using Xunit;
using Zalvadex.Mobile.Client.Helpers;
using Zalvadex.Mobile.Client.ViewModel;
using Zalvadex.Mobile.Client.ViewModel.Controls;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils.Utils;

namespace Zalvadex.Mobile.Client.Tests
{
    public class OrderCalculatorTests
    {
        /// <summary>
        /// Base is 30 and room is 15 per hour; the alias picks the pricing branch, since a fixed
        /// promo touches only the base alias.
        /// </summary>
        private static readonly ServiceInfo Base = new ServiceInfo { Alias = Constants.VbrBasePriseAlias, HourlyRate = 30 };
        private static readonly ServiceInfo Room = new ServiceInfo { Alias = Constants.VbrRoomAlias, HourlyRate = 15 };

        /// <summary>
        /// On a price of 100, weekly takes 15%, every two weeks takes 6%, monthly takes 3% and
        /// one-off takes nothing.
        /// </summary>
        [Theory]
        [InlineData(RepeateEvery.Once, 100)]
        [InlineData(RepeateEvery.EveryWeek, 85)]
        [InlineData(RepeateEvery.Every2Weeks, 94)]
        [InlineData(RepeateEvery.EveryMonth, 97)]
        public void DiscountByRecurrence(RepeateEvery? repeat, int expected)
        {
            Assert.Equal(expected, OrderCalculator.Discount(100, 0, repeat));
        }

        /// <summary>
        /// Discounts add rather than compound: 100 × (1 − 0.1 − 0.15) = 75, where applying them in
        /// turn would give 76.5.
        /// </summary>
        [Fact]
        public void PromoAndRecurrenceAddUp() => Assert.Equal(75m, OrderCalculator.Discount(100, 0.1m, RepeateEvery.EveryWeek));

        [Fact]
        public void FixedPromoIsTakenOnceOffTheBasePrice()
        {
            // The fixed 5 comes off the base once (30 − 5 = 25) but leaves the room untouched (15
            // × 3 = 45).
            var minus5 = new Promocode { TypeId = PromocodeType.Fixed, Value = 5 };
            Assert.Equal(25m, OrderCalculator.CalculatePriceService(Base, 1, minus5, null));
            Assert.Equal(45m, OrderCalculator.CalculatePriceService(Room, 3, minus5, null));
        }

        [Fact]
        public void PercentPromoDiscountsEachUnit()
        {
            // A percent promo scales each unit: 15 × 0.9 = 13.5, times 3 gives 40.5; 30 × 0.9 =
            // 27.
            var sale10 = new Promocode { TypeId = PromocodeType.Percent, Value = 10 };
            Assert.Equal(40.5m, OrderCalculator.CalculatePriceService(Room, 3, sale10, null));
            Assert.Equal(27m, OrderCalculator.CalculatePriceService(Base, 1, sale10, null));
        }

        [Fact]
        public void UnitPriceIsCutToTenthsBeforeCounting()
        {
            // 15 × 0.85 = 12.75 -> 12.7, times 2
            Assert.Equal(25.4m, OrderCalculator.CalculatePriceService(Room, 2, null, RepeateEvery.EveryWeek));
            // Truncation is toward negative infinity, so −2.37 becomes −2.4, not −2.3.
            Assert.Equal(2.3m, OrderCalculator.RoundDouble(2.37m));
            Assert.Equal(-2.4m, OrderCalculator.RoundDouble(-2.37m));
            Assert.Equal(0m, OrderCalculator.CalculatePriceService(null, 1, null, null));
        }

        [Theory]
        [InlineData(5.5, 3)]
        [InlineData(5, 2.5)]
        public void TurboTimeIsHalvedAfterRoundingUp(double total, double expected)
        {
            // Hours are rounded up to a whole number, then halved: 5.5 → 6 → 3, while 5 gives 2.5.
            Assert.Equal((decimal)expected, OrderCalculator.RoundTurboTime((decimal)total));
        }
    }

    public class ValidationTests
    {
        [Fact]
        public void Rules()
        {
            Assert.True(Validation.ValidatePhone("+375 (29) 123-45-67"));
            Assert.False(Validation.ValidatePhone("8 029 123-45-67"));
            // Names take Cyrillic letters and a hyphen but not digits or empty input; the
            // not-required variant accepts empty input.
            Assert.True(Validation.ValidateFirstName("Анна-Мария"));
            Assert.False(Validation.ValidateFirstName(""));
            Assert.False(Validation.ValidateFirstName("Anna1"));
            Assert.True(Validation.ValidateNotRequiredOnlyLetterString(""));
            Assert.False(Validation.ValidateNotRequiredOnlyLetterString("Петров2"));
            Assert.True(Validation.ValidateCity("улица Притыцкого"));
            Assert.False(Validation.ValidateCity("123"));
            Assert.True(Validation.ValidateHouse("12а"));
            Assert.False(Validation.ValidateHouse("а12"));
            Assert.True(Validation.ValidateNotRequiredOnlyLetterOrNumbersString("1а"));
            Assert.False(Validation.ValidateNotRequiredOnlyLetterOrNumbersString("1-а"));
            Assert.True(Validation.ValidateNumber("45"));
            Assert.False(Validation.ValidateNumber(""));
            Assert.True(Validation.ValidateEmail("ivan.petrov@example.com"));
            // Both the shared validator and the profile view model's own email check must accept
            // hyphenated subdomains.
            Assert.True(Validation.ValidateEmail("anna@mail.my-site.by") && CustomerProfileViewModel.ValidateEmail("anna@mail.my-site.by"));
            Assert.False(Validation.ValidateEmail("ivan.petrov@example"));
            Assert.True(Validation.ValidatePassword("secret1"));
            Assert.False(Validation.ValidatePassword(" "));
        }
    }

    public class IsDirtyFieldViewModelTests
    {
        [Fact]
        public void DirtyAndValidStates()
        {
            var field = new IsDirtyFieldViewModel<string>(string.Empty) { ValidateValue = Validation.ValidateNumber };
            var raised = new List<string>();
            field.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            Assert.False(field.IsDirty);
            Assert.False(field.IsValid);
            // While untouched, IsValidAndDirty is true despite the invalid value and the format
            // error stays hidden; both flip once an edit makes the field dirty.
            Assert.True(field.IsValidAndDirty);
            Assert.False(field.ShowFormatError);

            field.Value = "a";
            Assert.True(field.IsDirty);
            Assert.True(field.ShowFormatError);
            Assert.False(field.IsValidAndDirty);
            Assert.Contains("IsValid", raised);

            field.Value = "5";
            Assert.True(field.IsValid);
            Assert.False(field.ShowFormatError);

            // Setting without dirtying clears the dirty flag, which hides the format error again
            // even though the value is invalid.
            field.SetValueWithoutDirty("x");
            Assert.False(field.IsDirty);
            Assert.False(field.IsValid);
            Assert.False(field.ShowFormatError);

            // A locked field still takes the value but stays clean.
            field.IsLocked = true;
            field.Value = "7";
            Assert.Equal("7", field.Value);
            Assert.False(field.IsDirty);

            // With no validator set, even a null value counts as valid.
            Assert.True(new IsDirtyFieldViewModel<string>(null).IsValid);
        }
    }
}

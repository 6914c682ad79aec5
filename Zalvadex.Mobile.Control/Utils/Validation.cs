using System.Text.RegularExpressions;
using Zalvadex.Mobile.Utils.Extensions;

namespace Zalvadex.Mobile.Utils.Utils
{
    public delegate bool Validate<T>(T value);

    /// <summary>
    /// Field rules of the forms. Letters are Cyrillic or Latin; values are trimmed first.
    /// </summary>
    public static class Validation
    {
        private const string Letters = "A-Za-zА-Яа-яЁё";

        private static bool Matches(string value, string pattern)
        {
            return value != null && Regex.IsMatch(value.Trim(), pattern);
        }

        /// <summary>Required; letters, inner hyphens and spaces.</summary>
        public static bool ValidateFirstName(string value)
        {
            return Matches(value, $"^[{Letters}]+([- ][{Letters}]+)*$");
        }

        /// <summary>Empty, or as ValidateFirstName.</summary>
        public static bool ValidateNotRequiredOnlyLetterString(string value)
        {
            return string.IsNullOrWhiteSpace(value) || ValidateFirstName(value);
        }

        /// <summary>Required; letters, digits, spaces, dots and hyphens, at least one letter (a city or street name).</summary>
        public static bool ValidateCity(string value)
        {
            return Matches(value, $"^[{Letters}0-9 .-]*[{Letters}][{Letters}0-9 .-]*$");
        }

        /// <summary>Required; a number, then letters, digits or '/' (12, 12а, 12/1).</summary>
        public static bool ValidateHouse(string value)
        {
            return Matches(value, $"^[0-9][{Letters}0-9/]*$");
        }

        /// <summary>Empty, or letters and digits only.</summary>
        public static bool ValidateNotRequiredOnlyLetterOrNumbersString(string value)
        {
            return string.IsNullOrWhiteSpace(value) || Matches(value, $"^[{Letters}0-9]+$");
        }

        /// <summary>Required; digits only.</summary>
        public static bool ValidateNumber(string value)
        {
            return Matches(value, "^[0-9]+$");
        }

        /// <summary>The rule CustomerProfileViewModel.ValidateEmail uses.</summary>
        public static bool ValidateEmail(string value)
        {
            return value != null && Regex.IsMatch(value, "^.+@[a-zA-Z0-9-]+(\\.[a-zA-Z0-9-]+)*\\.[a-zA-Z]{2,}$", RegexOptions.IgnoreCase);
        }

        /// <summary>A Belarus number 375XXXXXXXXX; separators such as "+375 (29) 123-45-67" shows are ignored.</summary>
        public static bool ValidatePhone(string value)
        {
            return value != null && Regex.IsMatch(value.TrimNonNumber(), "^375[0-9]{9}$");
        }

        /// <summary>Required: not blank.</summary>
        public static bool ValidatePassword(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}

using System.Linq;

namespace Zalvadex.Mobile.Utils.Extensions
{
    public static class StringExtensions
    {
        /// <summary>Keeps the digits only; null gives an empty string.</summary>
        public static string TrimNonNumber(this string value)
        {
            return value == null ? string.Empty : new string(value.Where(c => c >= '0' && c <= '9').ToArray());
        }

        public static string FirstCharToUpper(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0]) + value.Substring(1);
        }
    }
}

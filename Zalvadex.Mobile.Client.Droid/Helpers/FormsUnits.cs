/*
 * Converts sizes between Xamarin.Forms units and Android device pixels using the display density.
 * ToAndroid overloads multiply by the density and FromAndroid overloads divide by it. The
 * Thickness overloads scale each side on its own. The density is read again on every call rather
 * than cached.
 */
using System.Runtime.CompilerServices;
using Android.Content.Res;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.Droid.Helpers
{
    public static class FormsUnits
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static float GetFactor()
        {
            // Reads the density from the system resources, not from an activity context. For
            // example, a 320 dpi screen reports 2.0.
            return Resources.System.DisplayMetrics.Density;
        }

        #region To Android units ( pixels on devices )

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int ToAndroid(int size)
        {
            // The cast truncates toward zero, so 3 units at density 1.5 gives 4.5, which becomes 4
            // px.
            return (int)(size * GetFactor());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float ToAndroid(float size)
        {
            return size * GetFactor();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double ToAndroid(double size)
        {
            return size *  GetFactor();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Thickness ToAndroid(Thickness size)
        {
            var factor =  GetFactor();
            return new Thickness(size.Left * factor, size.Top * factor, size.Right * factor, size.Bottom * factor);
        }

        #endregion

        #region From Native units ( pixels on devices )

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int FromAndroid(int size)
        {
            // Truncation here loses precision on a round trip: 5 px at density 1.5 gives 3.33,
            // which becomes 3, and 3 converts back to 4 px.
            return (int)(size / GetFactor());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float FromAndroid(float size)
        {
            return size / GetFactor();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double FromAndroid(double size)
        {
            return size / GetFactor();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Thickness FromAndroid(Thickness size)
        {
            var factor = GetFactor();
            return new Thickness(size.Left / factor, size.Top / factor, size.Right / factor, size.Bottom / factor);
        }

        #endregion
    }
}

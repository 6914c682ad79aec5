/*
 * Internal enum with the two touch phases, Down and Up.
 */
using System.Windows.Input;

using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.Helpers
{
    #region Enums

    internal enum TouchAction
    {
        Down, Up
    }

    #endregion
}

/*
 * Event data carrying a double Value, which only code in this assembly can set because the setter
 * is internal.
 */
using System;
using System.Runtime;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Zalvadex.Mobile.Client.Droid.Views
{
    public class ValueChangedEventArgs : EventArgs
    {
        double mValue;

        public double Value
        {
            get
            {
                return mValue;
            }
            internal set
            {
                mValue = value;
            }
        }
    }
}

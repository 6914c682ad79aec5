/*
 * View model holding a single counter text and raising a change notification when that text
 * changes.
 */
using System;
using GalaSoft.MvvmLight;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class CounterControlModel : ViewModelBase
    {
        #region private fields
        string _CounterText;
        #endregion
        public CounterControlModel(string counterText)
        {
            CounterTextValue = counterText;
        }

        #region public properties
        public string CounterTextValue
        {
            get { return _CounterText; }
            set
            {
                // Uses ordinal comparison, so a value equal to the current text, including null
                // against null, changes nothing and raises nothing.
                if (string.Equals(_CounterText, value, StringComparison.Ordinal))
                    return;

                Set(ref _CounterText, value, false, nameof(CounterTextValue));

                RaisePropertyChanged(nameof(CounterTextValue));
            }
        }
        #endregion
    }
}

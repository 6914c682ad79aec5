/*
 * Watches an entry's text changes and trims the text once it holds more than MaxLength counted
 * characters.
 */
using Xamarin.Forms;

namespace Zalvadex.Mobile.Control.Behaviors
{
    /// <summary>
    /// Cuts the entry's text after MaxLength characters, not counting those in SkippedSymbols.
    /// </summary>
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        public int MaxLength { get; set; }

        public string SkippedSymbols { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var text = e.NewTextValue ?? string.Empty;
            var count = 0;
            for (var i = 0; i < text.Length; i++)
            {
                // Skipped characters never reach ++count. With MaxLength 3 and SkippedSymbols "-",
                // the text "1-234" is cut at the "4" to "1-23". If MaxLength is left at 0, the
                // text is cut at the first counted character.
                if ((SkippedSymbols ?? string.Empty).IndexOf(text[i]) < 0 && ++count > MaxLength)
                {
                    ((Entry)sender).Text = text.Substring(0, i);
                    // Setting Text fires TextChanged again, and the shorter text then passes.
                    return;
                }
            }
        }
    }
}

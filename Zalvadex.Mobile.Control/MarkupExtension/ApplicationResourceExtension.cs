using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Control.MarkupExtension
{
    /// <summary>
    /// The value of Key in Application.Current.Resources (null when missing).
    /// </summary>
    public class ApplicationResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Key != null && Application.Current.Resources.TryGetValue(Key, out var value) ? value : null;
        }
    }
}

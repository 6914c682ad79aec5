using System;
using Xamarin.Forms.Xaml;
using Zalvadex.Mobile.Control.Resx;

namespace Zalvadex.Mobile.Control.MarkupExtension
{
    /// <summary>
    /// The AppResources text of the key Text.
    /// </summary>
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public virtual object ProvideValue(IServiceProvider serviceProvider)
        {
            return Text == null ? null : AppResources.ResourceManager.GetString(Text, AppResources.Culture);
        }
    }
}

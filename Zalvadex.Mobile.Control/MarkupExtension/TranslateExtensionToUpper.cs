using System;

namespace Zalvadex.Mobile.Control.MarkupExtension
{
    /// <summary>
    /// The AppResources text of the key Text, upper-cased.
    /// </summary>
    public class TranslateExtensionToUpper : TranslateExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return (base.ProvideValue(serviceProvider) as string)?.ToUpper();
        }
    }
}

/*
 * Supplies HTML for a web view, read from an embedded resource in this assembly named "<assembly
 * name>.Resources.<AppResources.TermsOfUseHtml>".
 */
using System;
using System.IO;
using System.Reflection;
using Zalvadex.Mobile.Control.Resx;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.FAQ
{
    public class FAQViewModel : BasePageViewModel
    {
        public HtmlWebViewSource Source
        {
            get
            {
                // Each access to the property builds a new source and reads the whole stream
                // again.
                var source = new HtmlWebViewSource();

                var assembly = GetType().GetTypeInfo().Assembly;
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(String.Format("{0}.Resources.{1}", assembly.GetName().Name, AppResources.TermsOfUseHtml))))
                    source.Html = reader.ReadToEnd();

                return source;
            }
        }
    }
}

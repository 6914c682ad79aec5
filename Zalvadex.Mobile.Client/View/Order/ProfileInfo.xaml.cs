/*
 * A compiled-XAML Xamarin.Forms page that passes its context and appear and disappear commands to
 * its base page, and builds its markup only in the Initializer override.
 */
using System.Windows.Input;
using Zalvadex.Mobile.Control.Converter;
using Zalvadex.Mobile.Control.MarkupExtension;
using Zalvadex.Mobile.Control.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileInfo : BaseContentPage
    {
        public ProfileInfo(object context, ICommand onAppear, ICommand onDisappear)
            : base(context, onAppear, onDisappear)
        {
        }

        protected override void Initializer()
        {

            // Builds the controls declared in this page's XAML, so they do not exist until this
            // method runs.
            InitializeComponent();
        }
    }
}

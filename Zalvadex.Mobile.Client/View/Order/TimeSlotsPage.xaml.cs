/*
 * Page whose context and appear/disappear commands go unchanged to BaseContentPage, with its
 * layout loaded from compiled XAML in the Initializer override.
 */
using System.Windows.Input;
using Zalvadex.Mobile.Control.View;
using Zalvadex.Mobile.Control.Converter;
using Zalvadex.Mobile.Client.View.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeSlotsPage : BaseContentPage
    {
        #region .ctor

        public TimeSlotsPage(object context, ICommand onAppear, ICommand onDisappear)
			: base(context, onAppear, onDisappear)
        {
        }

        #endregion

        #region Private Method(s)

        protected override void Initializer()
        {
            // InitializeComponent is generated from the page's XAML; without this call the page
            // builds none of its controls.
            this.InitializeComponent();
        }

        #endregion
    }
}

/*
 * Code-behind for a content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtraServiceCell : ContentView
    {
        public ExtraServiceCell()
        {
            // Without this call, the children declared in the XAML are never created.
            InitializeComponent();
        }
    }
}

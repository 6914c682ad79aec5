/*
 * Sign-in page that passes its context object and appear and disappear commands unchanged to the
 * base page, and builds its layout from XAML.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.SignIn
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : BaseContentPage
    {
        public SignInPage(object context, ICommand onAppear, ICommand onDisappear)
            : base(context, onAppear, onDisappear)
        {
        }

        protected override void Initializer()
        {
            // Loads the layout from the page's XAML, which the XamlCompilation attribute compiles
            // at build time.
            InitializeComponent();
        }
    }
}

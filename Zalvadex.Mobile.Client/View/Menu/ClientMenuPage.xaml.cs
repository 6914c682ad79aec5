using System.CodeDom.Compiler;
using System.Windows.Input;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Client.View.Profile;
using Zalvadex.Mobile.Client.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Menu
{
    public partial class ClientMenuPage : BaseContentPage
    {
        public ClientMenuPage(object context, ICommand onAppear, ICommand onDisappear) : base(context, onAppear, onDisappear)
        {
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void Initializer()
        {
            InitializeComponent();
        }
    }
}

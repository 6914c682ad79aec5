using System.CodeDom.Compiler;
using System.Windows.Input;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Client.View.CarView;
using Zalvadex.Mobile.Client.View.Profile;
using Zalvadex.Mobile.Client.View.Transactions;
using Zalvadex.Mobile.Client.ViewModel;
using Zalvadex.Mobile.Contract.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Menu
{
    [XamlFilePath("D:\\Projects\\Zalvadex.mobile\\Zalvadex.Mobile.Client\\Zalvadex.Mobile.Client\\View\\Menu\\ClientMenuPage.xaml")]
    public class ClientMenuPage : BaseContentPage
    {
        public ClientMenuPage(object context, ICommand onAppear, ICommand onDisappear) : base(context, onAppear, onDisappear)
        {
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void Initializer()
        {
            InitializeComponent();
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(ClientMenuPage));
        }
    }
}

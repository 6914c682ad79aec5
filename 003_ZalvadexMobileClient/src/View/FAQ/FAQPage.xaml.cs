using System.CodeDom.Compiler;
using System.Windows.Input;
using Zalvadex.Mobile.Client.ViewModel;
using Zalvadex.Mobile.Contract.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.FAQ
{
    [XamlFilePath("D:\\Projects\\Zalvadex.mobile\\Zalvadex.Mobile.Client\\Zalvadex.Mobile.Client\\View\\FAQ\\FAQPage.xaml")]
    public class FAQPage : BaseContentPage
    {
        public FAQPage(object context, ICommand onAppear, ICommand onDisappear) : base(context, onAppear, onDisappear)
        {
        }

        protected override void Initializer()
        {
            InitializeComponent();
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(FAQPage));
        }
    }
}

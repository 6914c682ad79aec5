using System.CodeDom.Compiler;
using System.Windows.Input;
using Zalvadex.Mobile.Client.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.FAQ
{
    public partial class FAQPage : BaseContentPage
    {
        public FAQPage(object context, ICommand onAppear, ICommand onDisappear) : base(context, onAppear, onDisappear)
        {
        }

        protected override void Initializer()
        {
            InitializeComponent();
        }
    }
}

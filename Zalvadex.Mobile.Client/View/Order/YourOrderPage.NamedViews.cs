using System.CodeDom.Compiler;
using Zalvadex.Mobile.Control.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Order
{
    public partial class YourOrderPage : BaseContentPage 
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private NoBorderEntry CheckCodePromoEntry;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private Button NextButton;

        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(YourOrderPage));
            CheckCodePromoEntry = this.FindByName<NoBorderEntry>("CheckCodePromoEntry");
            NextButton = this.FindByName<Button>("NextButton");
        }
    }
}

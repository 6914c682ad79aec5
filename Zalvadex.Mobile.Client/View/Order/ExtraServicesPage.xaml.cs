using System.Windows.Input;

namespace Zalvadex.Mobile.Client.View.Order
{
    /// <summary>
    /// The extra services of the order, each in an ExtraServiceCell.
    /// </summary>
    public partial class ExtraServicesPage : BaseContentPage
    {
        public ExtraServicesPage(object context, ICommand onAppear, ICommand onDisappear)
            : base(context, onAppear, onDisappear)
        {
        }

        protected override void Initializer()
        {
            InitializeComponent();
        }
    }
}

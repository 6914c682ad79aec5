using System.Windows.Input;

namespace Zalvadex.Mobile.Client.View.Profile
{
    /// <summary>
    /// The customer's profile: phone and email (read only), names and address, and Save.
    /// </summary>
    public partial class ProfilePage : BaseContentPage
    {
        public ProfilePage(object context, ICommand onAppear, ICommand onDisappear)
            : base(context, onAppear, onDisappear)
        {
        }

        protected override void Initializer()
        {
            InitializeComponent();
        }
    }
}

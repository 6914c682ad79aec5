/*
 * Code-behind of an order's detail page. Its only logic asks for confirmation before cancelling
 * and hands the answer to OrderDetailsViewModel.
 */
using System;
using System.Windows.Input;
using Zalvadex.Mobile.Client.ViewModel.OrderDetails;
using Zalvadex.Mobile.Control.Resx;

namespace Zalvadex.Mobile.Client.View.OrderDetails
{
    /// <summary>
    /// One order: its lines, time, price, extras and executive, with edit and cancel.
    /// </summary>
    public partial class OrderDetailsPage : BaseContentPage
    {
        public OrderDetailsPage(object context, ICommand onAppear, ICommand onDisappear)
            : base(context, onAppear, onDisappear)
        {
        }

        protected override void Initializer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This handler is async void because it handles an event. The answer, true for Yes, is
        /// passed on in both cases, leaving the decision to CancelOrderHandler.
        /// </summary>
        private async void CancelClicked(object sender, EventArgs e)
        {
            var answer = await DisplayAlert(AppResources.CancelOrder, AppResources.CancelOrderQuestion, AppResources.Yes, AppResources.No);
            ((OrderDetailsViewModel)BindingContext).CancelOrderHandler(answer);
        }
    }
}

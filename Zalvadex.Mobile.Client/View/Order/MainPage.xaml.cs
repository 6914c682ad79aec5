/*
 * Code-behind of the order flow's first page. It wires the rooms and baths counters and the
 * recurrence picker straight to the view model's MainService, and redraws the counter texts from
 * it.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Zalvadex.Mobile.Contract;

namespace Zalvadex.Mobile.Client.View.Order
{
    /// <summary>
    /// First page of the order flow: rooms, baths and recurrence of the view model's MainService.
    /// </summary>
    public partial class MainPage : BaseContentPage
    {
        public MainPage(object context, ICommand onAppear, ICommand onDisappear)
            : base(context, onAppear, onDisappear)
        {
        }

        protected override void Initializer()
        {
            // This must come first: it creates RoomsCounter, BathsCounter and Period. The cast
            // below also needs BindingContext to already be a BaseOrderViewModel.
            InitializeComponent();

            // At least one room and one bath.
            var main = ((BaseOrderViewModel)BindingContext).MainService;
            RoomsCounter.GetIncrementButton().Clicked += (sender, e) => main.RoomsCount++;
            RoomsCounter.GetDecrementButton().Clicked += (sender, e) => { if (main.RoomsCount > 1) main.RoomsCount--; };
            BathsCounter.GetIncrementButton().Clicked += (sender, e) => main.BathsCount++;
            BathsCounter.GetDecrementButton().Clicked += (sender, e) => { if (main.BathsCount > 1) main.BathsCount--; };
            // Any property change of main, including RepeateEvery, redraws both counters. Its
            // setters raise the event only for real changes.
            main.PropertyChanged += (sender, e) => ShowCounts(main);
            // The handler fires only on changes, so the current counts are drawn here once.
            ShowCounts(main);
            // The command parameter is cast straight to RepeateEvery, so Period must pass that
            // enum.
            Period.RepeateEveryChange = new Command(repeateEvery => main.RepeateEvery = (RepeateEvery)repeateEvery);
        }

        private void ShowCounts(MainServiceViewModel main)
        {
            RoomsCounter.CounterText = main.RoomsCount.ToString();
            BathsCounter.CounterText = main.BathsCount.ToString();
        }
    }
}

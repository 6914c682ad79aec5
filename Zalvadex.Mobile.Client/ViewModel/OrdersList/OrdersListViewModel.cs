/*
 * These classes show a user's orders page by page, grouped under month headers.
 * GroupedOrdersListViewModel sends each incoming item to the OrdersGroupViewModel for its start
 * month, creating that group on first use. OrdersListViewModel owns one grouped collection and
 * switches between current and finished orders, each mapped to a status range. It fetches pages of
 * PageSize from ClientServiceApi and appends the results to the groups. Appearing loads page 0.
 * Reaching the last shown item loads the next page while fewer than TotalCount orders are held.
 * Switching type or reloading replaces the collection and starts again from page 0. The Loading
 * flag keeps loads from overlapping, and disappearing clears the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils;
using Plugin.Connectivity;

namespace Zalvadex.Mobile.Client.ViewModel.OrdersList
{

    public class GroupedOrdersListViewModel : ObservableCollectionEx<OrdersGroupViewModel>
    {
        public GroupedOrdersListViewModel()
        {
        }

        /// <summary>
        /// The first group whose month matches is found by a linear scan. Groups keep the order in
        /// which their months first arrive, and items keep their arrival order, with no sorting.
        /// For example, items from March, April and March give two groups, and the March group
        /// holds two items.
        /// </summary>
        public void Add(OrdersListItemViewModel item)
        {
            var group = this.FirstOrDefault(x => x.IsSameMonth(item.StartDate));
            if (group == null)
            {
                // The collection constructor derives the new group's MonthStart and Name from this
                // single item.
                this.Add(new OrdersGroupViewModel(new List<OrdersListItemViewModel> { item }));
            }
            else
            {
                group.Add(item);
            }
        }

        /// <summary>
        /// Each item goes through Add one at a time, so a batch that spans several months is split
        /// across groups.
        /// </summary>
        public void AddRange(IEnumerable<OrdersListItemViewModel> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Holds the orders of one calendar month. MonthStart is the first day of that month, and Name
    /// is its "MMMM yyyy" text in the current culture, upper-cased.
    /// </summary>
    public class OrdersGroupViewModel : ObservableCollectionEx<OrdersListItemViewModel>
    {

        private string _name;
        private DateTime _monthStart;



        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        DateTime MonthStart
        {
            get { return _monthStart; }
            set
            {
                if (Equals(_monthStart, value)) return;
                _monthStart = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MonthStart)));
            }
        }

        /// <summary>
        /// Builds an empty group for the given month; Name is derived from the month start.
        /// </summary>
        public OrdersGroupViewModel(DateTime monthStart)
        {
            MonthStart = monthStart;
            Name = MonthStart.ToString("MMMM yyyy")
                             .ToUpper();
        }

        /// <summary>
        /// The items are grouped by the first day of their start month. Exactly one month sets
        /// MonthStart and Name, and more than one month throws. An empty collection leaves
        /// MonthStart at default(DateTime) and Name null.
        /// </summary>
        public OrdersGroupViewModel(IEnumerable<OrdersListItemViewModel> collection)
            : base(collection)
        {
           var monthGroups = collection.ToList().GroupBy(x=>new DateTime(x.StartDate.Year,x.StartDate.Month,1));
            if (monthGroups.Count() == 1)
            {
                MonthStart = new DateTime(monthGroups.First()
                                           .Key.Year, monthGroups.First()
                                                                 .Key.Month, 1);
                Name = MonthStart.ToString("MMMM yyyy")
                                 .ToUpper();
            }
            if (monthGroups.Count() > 1)
            {
                throw new ArgumentException("Items should be started at the same month");
            }
        }

        public void AddRange(IEnumerable<OrdersListItemViewModel> collection)
        {
            foreach (var item in collection)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Only the year and month are compared, so any day or time within the month matches; a
        /// date on the 31st matches a MonthStart on the 1st.
        /// </summary>
        internal bool IsSameMonth(DateTime date)
        {
            if (MonthStart.Year == date.Year)
            {
                return MonthStart.Month == date.Month;
            }
            return false;
        }
    } 


    /// <summary>
    ///     Represents data model for orders list page.
    /// </summary>
    public class OrdersListViewModel : BasePageViewModel
    {
        /// <summary>
        /// Zero-based page index passed to GetOrders.
        /// </summary>
        int _page;
        /// <summary>
        /// The server's total for the selected type; ItemAppearingHandler stops asking for pages
        /// once this many orders are held.
        /// </summary>
        int _totalCount;
        OrdersListType _selectedOrdersType;
        /// <summary>
        /// Created up front so IsOrdersNotFound and ItemAppearingHandler can enumerate it before
        /// any load.
        /// </summary>
        GroupedOrdersListViewModel _orders = new GroupedOrdersListViewModel();
        ICommand _itemAppearing;
        ICommand _showCurrent;
        ICommand _showFinished;
        ICommand _reloadOrders;
        ICommand _goToOrder;

        /// <summary>
        ///     Gets or sets current page number.
        /// </summary>
        int Page
        {
            get { return _page; }
            set
            {
                if (_page == value) return;
                _page = value;
                OnPropertyChanged(nameof(Page));
            }
        }

        /// <summary>
        ///     The page size.
        /// </summary>
        const int PageSize = 10;

        /// <summary>
        ///     Gets or sets total count of orders.
        /// </summary>
        int TotalCount
        {
            get { return _totalCount; }
            set
            {
                if (_totalCount == value) return;
                _totalCount = value;
                OnPropertyChanged(nameof(TotalCount));
            }
        }

        /// <summary>
        ///     Gets or sets type of orders (current/finished)
        /// </summary>
        OrdersListType SelectedOrdersType
        {
            get { return _selectedOrdersType; }
            set
            {
                if (_selectedOrdersType == value) return;
                _selectedOrdersType = value;
                // IsCurrent is derived from this value, so it is raised here as well.
                OnPropertyChanged(nameof(IsCurrent));
                OnPropertyChanged(nameof(SelectedOrdersType));
            }
        }

        /// <summary>
        ///     Gets or sets current orders.
        /// </summary>
        public GroupedOrdersListViewModel Orders
        {
            get { return _orders; }
            private set
            {
                if (Equals(_orders, value)) return;
                _orders = value;
                // The empty-state flag depends on Orders, so it is raised whenever the collection
                // is replaced.
                OnPropertyChanged(nameof(IsOrdersNotFound));
                OnPropertyChanged(nameof(Orders));
            }
        }

        /// <summary>
        ///     Gets true if <see cref="SelectedOrdersType"/> is current.
        /// </summary>
        public bool IsCurrent => SelectedOrdersType == OrdersListType.Current;

        /// <summary>
        /// Gets true if there is no orders and <see cref="Loading"/> is false;
        /// </summary>
        public bool IsOrdersNotFound => Orders.SelectMany(x => x)
                                              .Count() == 0 && !Loading;

        /// <summary>
        ///     Gets or sets command for item appearing in orders list.
        /// </summary>
        public ICommand ItemAppearing
        {
            get { return _itemAppearing; }
            private set
            {
                if (Equals(_itemAppearing, value)) return;
                _itemAppearing = value;
                OnPropertyChanged(nameof(ItemAppearing));
            }
        }

        /// <summary>
        ///     Gets or sets command for shows current orders.
        /// </summary>
        public ICommand ShowCurrent
        {
            get { return _showCurrent; }
            private set
            {
                if (Equals(_showCurrent, value)) return;
                _showCurrent = value;
                OnPropertyChanged(nameof(ShowCurrent));
            }
        }

        /// <summary>
        ///     Gets or sets command for shows finished orders.
        /// </summary>
        public ICommand ShowFinished
        {
            get { return _showFinished; }
            private set
            {
                if (Equals(_showFinished, value)) return;
                _showFinished = value;
                OnPropertyChanged(nameof(ShowFinished));
            }
        }

        /// <summary>
        ///     Gets or reloads orders.
        /// </summary>
        public ICommand ReloadOrders
        {
            get { return _reloadOrders; }
            private set
            {
                if (Equals(_reloadOrders, value)) return;
                _reloadOrders = value;
                OnPropertyChanged(nameof(ReloadOrders));
            }
        }

        /// <summary>
        ///     Gets command for the navigation to order details page.
        /// </summary>
        public ICommand GoToOrder
        {
            get { return _goToOrder; }
            private set
            {
                if (Equals(_goToOrder, value)) return;
                _goToOrder = value;
                OnPropertyChanged(nameof(GoToOrder));
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="OrdersListViewModel"/>.
        /// </summary>
        public OrdersListViewModel()
        {
            // Each command is created once. Current, finished and reload go through the async void
            // handlers below.
            ItemAppearing = new Xamarin.Forms.Command(ItemAppearingHandler);
            ShowCurrent = new Xamarin.Forms.Command(ShowCurrentOrders);
            ShowFinished = new Xamarin.Forms.Command(ShowFinishedOrders);
            ReloadOrders = new Xamarin.Forms.Command(TryReloadOrders);
        }

        /// <summary>
        ///     Loads current orders.
        /// </summary>
        public override async Task OnAppearing()
        {
            await base.OnAppearing();
            // The collection was cleared in OnDisappearing, so page 0 is appended to an empty
            // list.
            Page = 0;
            await LoadOrders();
        }

        public override async Task OnDisappearing()
        {
            await base.OnDisappearing();
            // LoadOrders only appends, so without this clear, coming back to the page would add
            // page 0 a second time.
            this.Orders.Clear();
        }

        /// <summary>
        ///     Shows current orders.
        /// </summary>
        async void ShowCurrentOrders()
        {
            // This is ignored when the current tab is tapped again or while a load is running.
            if (SelectedOrdersType != OrdersListType.Current && !Loading)
            {
                SelectedOrdersType = OrdersListType.Current;
                // A new collection is assigned rather than the old one cleared, so both Orders and
                // IsOrdersNotFound are raised.
                Orders = new GroupedOrdersListViewModel();
                Page = 0;
                OnPropertyChanged(nameof(IsCurrent));
                await LoadOrders();
            }
        }

        /// <summary>
        ///     Shows finished orders.
        /// </summary>
        async void ShowFinishedOrders()
        {
            if (SelectedOrdersType != OrdersListType.Finished && !Loading)
            {
                SelectedOrdersType = OrdersListType.Finished;
                Orders = new GroupedOrdersListViewModel();
                Page = 0;
                OnPropertyChanged(nameof(IsCurrent));
                await LoadOrders();
            }
        }

        /// <summary>
        ///     Opened when item is appeared. Loads next portion of orders.
        /// </summary>
        /// <param name="item">Instance of <see cref="OrdersListItemViewModel"/> that is currently appeared</param>
        async void ItemAppearingHandler(object item)
        {
            // One load at a time and only while the server has more; the page follows from the
            // orders loaded, so a page that failed is asked for again.
            if (!Loading && Orders.SelectMany(x => x).Count() < TotalCount
                && Orders.SelectMany(x => x)
                      .Last() == item)
            {
                // The next page is worked out from the count already held. For example, 20 orders
                // with a PageSize of 10 ask for page 2, the third page. With 15 orders held, 15 /
                // 10 gives 1, so page 1 is asked for again.
                Page = Orders.SelectMany(x => x).Count() / PageSize;
                await LoadOrders();
            }
        }

        /// <summary>
        ///     Reloads orders.
        /// </summary>
        async void TryReloadOrders()
        {
            // Starts over from the first page with an empty collection, whatever type is selected.
            Page = 0;
            Orders = new GroupedOrdersListViewModel();
            await LoadOrders();
        }


        /// <summary>
        ///     Gets minimal level of orders status.
        /// </summary>
        int GetMinStatus()
        {
            // This returns the lower bound and GetMaxStatus returns the upper bound passed to
            // GetOrders: Current maps to Pending..Inprogress and Finished to Completed..Archived.
            // Any other type gives -1 for both.
            switch (SelectedOrdersType)
            {
                case OrdersListType.Current:
                    return (int)OrderStatus.Pending;
                case OrdersListType.Finished:
                    return (int)OrderStatus.Completed;
                default:
                    return -1;
            }
        }

        /// <summary>
        ///     Gets maximum level of orders status.
        /// </summary>
        int GetMaxStatus()
        {
            switch (SelectedOrdersType)
            {
                case OrdersListType.Current:
                    return (int)OrderStatus.Inprogress;
                case OrdersListType.Finished:
                    return (int)OrderStatus.Archived;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Loads orders.
        /// </summary>
        async Task LoadOrders()
        {
            try
            {
                // Loading is set and IsOrdersNotFound is raised before the request, so the empty
                // state is hidden while data is being fetched.
                Loading = true;
                OnPropertyChanged(nameof(IsOrdersNotFound));
                var result = await ClientApp.Locator.ClientServiceApi
                                            .GetOrders(Page, GetMinStatus(), GetMaxStatus(), PageSize);
                // A null result leaves both the list and TotalCount unchanged.
                if (result != null)
                {
                    // A missing total becomes 0, and then no more pages are requested on scroll.
                    TotalCount = result.TotalCount ?? 0;
                    // New items join any existing month group through
                    // GroupedOrdersListViewModel.Add instead of starting new groups.
                    Orders.AddRange(result.Orders.Select(x => new OrdersListItemViewModel(x)));
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // This runs after both success and a swallowed exception, so Loading never stays
                // true and the empty-state flag is brought up to date.
                Loading = false;
                OnPropertyChanged(nameof(IsOrdersNotFound));
            }
        }
    }
}

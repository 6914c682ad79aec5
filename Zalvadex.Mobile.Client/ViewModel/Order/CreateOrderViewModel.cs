/*
 * Drives creating a new order. OnAppearing does per-page work keyed on State. On the main page it
 * loads the services tree, the extra services and the profile. On the time-slot page it hands
 * TimeSlots the chosen services, address and executor count. The Routing table built by
 * InitSubRouting maps each page state to the step taken from that page, ending with sending the
 * order and showing the orders list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.View.Order;
using Zalvadex.Mobile.Client.View.OrdersList;
using Zalvadex.Mobile.Client.ViewModel.OrdersList;
using Zalvadex.Mobile.Control.Resx;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils;

namespace Zalvadex.Mobile.Client.ViewModel.Order
{
    /// <summary>
    /// View model for a new order: the routing table moves through the pages and finally sends
    /// the order.
    /// </summary>
    public class CreateOrderViewModel : BaseOrderViewModel
    {
        public CreateOrderViewModel() : base(OrderMode.Create)
        {
            Mode = OrderMode.Create;
        }

        public override async Task OnAppearing()
        {
            // The base type's appearance work runs before this page's own.
            await base.OnAppearing();

            if (State == PageState.MainPage)
            {
                // Services and the profile (the address is prefilled from it) load only once.
                if (Services != null && Services.Any())
                    return;

                Loading = true;

                var services = await ClientApp.Locator.ClientServiceApi.GetAllSevicesTree();
                // A null tree becomes an empty list, so the Any check above fails on the next
                // appearance and the load is tried again.
                Services = new List<ServiceTree>(services ?? Enumerable.Empty<ServiceTree>());

                ExtraServicesDictionary = new ObservableCollectionEx<ExtraServiceViewModel>(ExtraServices.Select(x => new ExtraServiceViewModel(x)));
                // Property changes of any extra-service item are forwarded to this view model's
                // handler.
                ExtraServicesDictionary.ItemPropertyChanged += ExtraServicesDictionary_ItemPropertyChanged;

                UserAddress.Init(await ClientApp.Locator.ClientServiceApi.GetProfile());

                Loading = false;
            }

            if (State == PageState.TimeSlotsPage)
            {
                // Each guid once per unit: the baths, the rooms, the base and every chosen extra.
                var services = new List<string>();
                // For example, 2 baths, 3 rooms and one extra with Count 2 give bath, bath, room,
                // room, room, base, extra, extra: eight ids in all.
                services.AddRange(Enumerable.Repeat(BathsService.Guid, MainService.BathsCount));
                services.AddRange(Enumerable.Repeat(RoomsService.Guid, MainService.RoomsCount));
                services.Add(BaseService.Guid);

                foreach (var s in ExtraServicesDictionary.Where(s => s.Count > 0))
                    services.AddRange(Enumerable.Repeat(s.ServiceInfo.Guid, (int)s.Count));

                TimeSlots.UserAddress = (AddressInfo)UserAddress;
                TimeSlots.ServisesIds = services.ToArray();
                TimeSlots.ExecutorsCount = ExecutorsCount;

                // This runs after the three assignments above, so the slot lookup uses the current
                // services, address and executor count.
                await TimeSlots.OnAppearing();
            }
            // These are raised after either page's work, so the validity and total bindings show
            // the new selection.
            OnPropertyChanged(nameof(IsValid));
            OnPropertyChanged(nameof(TotalPrice));
            OnPropertyChanged(nameof(TotalTime));
            OnPropertyChanged(nameof(FullTotalTime));
        }

        protected override void InitSubRouting()
        {
            // Keyed by the page currently shown. Each step opens the next page with this same view
            // model, so every page of the flow shares one order state.
            Routing = new Dictionary<PageState, Func<Task>>
            {
                {PageState.MainPage, async () =>
                    await ClientApp.Locator.NavigationService.NavigateTo(
                        await this.PreparePage(typeof(ExtraServicesPage)))
                },
                {PageState.ExtraServicesPage, async () =>
                    await ClientApp.Locator.NavigationService.NavigateTo(
                        await this.PreparePage(typeof(View.Order.ProfileInfo)))
                },
                {PageState.ProfileInfo, async () =>
                {
                    // TotalTime is in hours, Duration in milliseconds.
                    TimeSlots.Duration = (long)(TotalTime * 1000M) * 60 * 60;
                    // With TotalTime 2.5, Duration above is 2500 times 3600, which is 9,000,000.
                    // The long cast drops any fraction of a millisecond.
                    TimeSlots.CategoryId = BaseService.Guid;

                    await ClientApp.Locator.NavigationService.NavigateTo(
                        await this.PreparePage(typeof(TimeSlotsPage)));
                }},
                {PageState.TimeSlotsPage, async () =>
                    await ClientApp.Locator.NavigationService.NavigateTo(
                        await this.PreparePage(typeof(YourOrderPage)))
                },
                {PageState.YourOrderPage, async () =>
                    await ClientApp.Locator.NavigationService.RunWithLoadingDialog(AppResources.YourOrderSend,
                        async () =>
                        {
                            // The order DTO is built from this view model at send time, so it
                            // carries every page's choices as they stand now.
                            var order = await ClientApp.Locator.ClientServiceApi.AddOrder(this.ToOrderModelDto());

                            // A null result leaves the user on this page to send again.
                            if (order == null)
                                return;

                            await ClientApp.Locator.NavigationService.ChangeMainPageTo(
                                await new OrdersListViewModel().PreparePage(typeof(OrdersListPage)), true);
                        })
                }
            };
        }
    }
}

/*
 * Loads an existing order into the shared ordering flow so it can be edited and sent back as an
 * update. The order constructor copies counts, address, time slot, promo code and comment into the
 * base state, then sets IsInited; until then the overridden change handlers ignore the changes
 * this setup fires. OnAppearing does per-page work keyed on State, and InitSubRouting maps each
 * page to the next one, ending with the update call and a return to the orders list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.Services;
using Zalvadex.Mobile.Client.View.Order;
using Zalvadex.Mobile.Client.View.OrdersList;
using Zalvadex.Mobile.Client.ViewModel.OrdersList;
using Zalvadex.Mobile.Control.Resx;
using Zalvadex.Mobile.Contract.Dto;
using Zalvadex.Mobile.Utils;
using GalaSoft.MvvmLight.Ioc;
using System.ComponentModel;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Order
{
	public class EditOrderViewModel : BaseOrderViewModel
	{
		/// <summary>
		/// Kept so OnAppearing can read the promo code and tasks after construction.
		/// </summary>
		private OrderCardInfo orderDto;
		private bool isInited = false;
		private OrderCardInfo OrderDto
		{
			get { return orderDto; }
			set
			{
				if (Equals(orderDto, value))
				{
					return;
				}

				orderDto = value;
				OnPropertyChanged();
			}
		}

		public EditOrderViewModel(OrderCardInfo orderDto) : this()
		{
			OrderDto = orderDto;
			Id = orderDto.Id;
			Guid = orderDto.Guid;
			Status = orderDto.Status;
            Source = orderDto.Source;

			// Room and bathroom counts come from the first task whose service alias matches; a
			// missing amount becomes 0.
			MainService.BathsCount = (int)OrderDto.Tasks.FirstOrDefault(x => x.Service.Alias == Constants.VbrBathRoomAlias).ServiceAmount.GetValueOrDefault();
			MainService.RoomsCount = (int)OrderDto.Tasks.FirstOrDefault(x => x.Service.Alias == Constants.VbrRoomAlias).ServiceAmount.GetValueOrDefault();

			MainService.RepeateEvery = OrderDto.RepeateEvery.GetValueOrDefault();
			UserAddress.Init(OrderDto.Address, OrderDto.Customer);
			TimeSlots.SelectedDate = OrderDto.DesiredStartTime.Value.Date;
			// Rebuilds the chosen slot with one executive entry per task, each carrying the start
			// time as milliseconds since 1970-01-01 and every task's service, with Count equal to
			// the number of tasks sharing that service guid: two tasks for one service give Count
			// 2.
			TimeSlots.SelectedTimeSlot = new Models.TimeSlot
			{
				Time = OrderDto.DesiredStartTime.Value.ToLocalTime(), 
				Executives = OrderDto.Tasks.Select(t =>
				new Models.ExecutiveSlotInfo
				{
					Guid = t.Executive.Guid,
					ScheduledOnUnixMs = OrderDto.DesiredStartTime.Value.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds,
					Services = OrderDto.Tasks.Select(s => new Models.ExecutiveSlotService
					{
						Guid = s.Service.Guid,
						Count = OrderDto.Tasks.Count(p => p.Service.Guid == s.Service.Guid)
					})
				}).Distinct()
			};
			TimeSlots.OrderId = orderDto.Guid;
			// Null when there are no tasks or the first task has no executive.
			TimeSlots.ExecutiveId = OrderDto.Tasks.FirstOrDefault()?.Executive?.Guid;
			UserAddress.FirstName.IsLocked = true;
			UserAddress.LastName.IsLocked = true;
			PromoCode = OrderDto.Promocode?.Codeword;

			// The vacuum-cleaner flag travels inside the comment text, so the marker is stripped
			// from the shown comment and turned into VacuumCleaner; a null comment counts as
			// empty.
			var comment = orderDto.Comment ?? string.Empty;
			Comment = comment.Replace(Constants.VacuumCleaner, string.Empty);

			if (comment.Contains(Constants.VacuumCleaner))
			{
				VacuumCleaner = true;
			}

			// Set last so the assignments above don't reach the base change handlers.
			IsInited = true;
		}

		public EditOrderViewModel() : base(OrderMode.Edit)
		{
			Mode = OrderMode.Edit;
		}

		public override async Task OnAppearing()
		{
			await base.OnAppearing();

			if (State == PageState.MainPage)
			{
				// The service tree is loaded only on the first main-page visit; later visits
				// return before the notifications at the end.
				if (Services != null && Services.Any())
				{
					return;
				}

				Loading = true;

				if (!string.IsNullOrEmpty(PromoCode))
				{
					PromocodeInfo = OrderDto.Promocode;
				}

                var services = await ClientApp.Locator.ClientServiceApi.GetAllSevicesTree();
                Services = new List<ServiceTree>(services ?? Enumerable.Empty<ServiceTree>());
                
				// Each extra service is paired with the order's task of the same alias, so its
				// counter starts at that task's amount, or 0 when there is none.
				ExtraServicesDictionary = new ObservableCollectionEx<ExtraServiceViewModel>(ExtraServices.Select(x => 
				
					new ExtraServiceViewModel(x, OrderDto.Tasks.FirstOrDefault(y=>y.Service.Alias == x.Alias)))
				);
				ExtraServicesDictionary.ItemPropertyChanged += ExtraServicesDictionary_ItemPropertyChanged;

				Loading = false;
			}

			if (State == PageState.ExtraServicesPage)
			{
				// The extra-services page needs no setup and skips the notifications below.
				return;
			}

			if (State == PageState.TimeSlotsPage)
			{
				// Services are sent as repeated guids, one per unit: 2 baths, 3 rooms and no
				// extras give bath, bath, room, room, room, base.
				var services = new List<string>();
				services.AddRange(AddToServicesList(MainService.BathsCount, BathsService.Guid));
				services.AddRange(AddToServicesList(MainService.RoomsCount, RoomsService.Guid));
				services.AddRange(AddToServicesList(1, BaseService.Guid));

				foreach (var s in ExtraServicesDictionary.Where(s => s.Count > 0))
				{
					services.AddRange(AddToServicesList(s.Count, s.ServiceInfo.Guid));
				}

				TimeSlots.UserAddress = (AddressInfo)UserAddress;
				TimeSlots.ServisesIds = services.ToArray();
				TimeSlots.ExecutorsCount = ExecutorsCount;

				await TimeSlots.OnAppearing();
			}
			OnPropertyChanged(nameof(IsValid));
			OnPropertyChanged(nameof(TotalPrice));
			OnPropertyChanged(nameof(TotalTime));
			OnPropertyChanged(nameof(FullTotalTime));
			OnPropertyChanged(nameof(MainService));
			OnPropertyChanged(nameof(UserAddress));
		}

		/// <summary>
		/// Returns count copies of guid; zero or a negative count gives an empty list.
		/// </summary>
		private List<string> AddToServicesList(long count, string guid)
		{
			var ids = new List<string>();
			for (int i = 0; i < count; i++)
			{
				ids.Add(guid);
			}
			return ids;
		}

		/// <summary>
		/// Getter-only, so it can be assigned only in a constructor of this class.
		/// </summary>
		public override OrderStatus Status { get; }

		public bool IsInited
		{
			get { return isInited; }
			set
			{
				if (isInited == value)
				{
					return;
				}
				isInited = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Each entry is the forward step from that page: main, extra services, profile, time
		/// slots, summary, then the update.
		/// </summary>
		protected override void InitSubRouting()
		{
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
				{PageState.TimeSlotsPage, async () =>
					await ClientApp.Locator.NavigationService.NavigateTo(
						await this.PreparePage(typeof(YourOrderPage)))
				},
				{PageState.ProfileInfo, async () =>
				{
					// Multiplies TotalTime by 1000*60*60, e.g. 2.5 gives 9,000,000; scaling by
					// 1000 before the cast keeps fractions down to a thousandth.
					TimeSlots.Duration = (long)(TotalTime * 1000M) * 60 * 60;
					TimeSlots.CategoryId = BaseService.Guid;

					await ClientApp.Locator.NavigationService.NavigateTo(
						await this.PreparePage(typeof(TimeSlotsPage)));
				}},
				{PageState.YourOrderPage, async() => 
					await ClientApp.Locator.NavigationService.RunWithLoadingDialog(AppResources.YourOrderSend,
						async () =>
						{
							var order = await ClientApp.Locator.ClientServiceApi.UpdateOrder(this.ToOrderModelDto());

							// A null result leaves the user on the summary page; otherwise the
							// root page is replaced by a fresh orders list.
							if (order == null)
							{
								return;
							}								

							var vm = new OrdersListViewModel();
							await ClientApp.Locator.NavigationService.ChangeMainPageTo(
								await vm.PreparePage(typeof(OrdersListPage)), true);
						})
					}
				
			};
		}

		/// <summary>
		/// These overrides drop change events raised while IsInited is false, that is during
		/// construction.
		/// </summary>
		protected override void ExtraServicesDictionary_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (IsInited)
			{
				base.ExtraServicesDictionary_ItemPropertyChanged(sender, e);
			}
		}

		protected override void UserAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (IsInited)
			{
				base.UserAddress_PropertyChanged(sender, e);
			}
		}

		protected override void MainService_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (IsInited)
			{
				base.MainService_PropertyChanged(sender, e);
			}
		}
	}
}

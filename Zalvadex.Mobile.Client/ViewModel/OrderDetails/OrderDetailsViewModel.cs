/*
 * Shows one order's details as a bindable page view model that can also start editing or
 * cancelling that order. It is built either from an already loaded OrderCardInfo or from an order
 * guid; in the guid case OnAppearing fetches the order and the service catalog under a loading
 * dialog before calling InitFromDto. InitFromDto fills every displayed property from the model: it
 * merges repeated tasks into counts, derives price, duration, room and bath counts, the extra
 * services, summary lines and whether the order may still be edited. Setters raise change notices
 * for the computed properties that read their fields, so bound views refresh together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Zalvadex.Mobile.Control.Resx;
using Xamarin.Forms;
using Zalvadex.Mobile.Client.Models;
using Zalvadex.Mobile.Utils;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.ViewModel.OrderDetails
{
	public class OrderDetailsViewModel : BasePageViewModel, IOrderViewModel
	{
		#region Fields

		/// <summary>
		/// orderGuid identifies the order passed to GetOrder and CancelOrder; it comes from the
		/// guid constructor or from the loaded model.
		/// </summary>
		string orderGuid;
		ExecutiveInfo executive;
		OrderCardInfo orderDto;
		OrderTimeRange timeRange;
		ObservableCollectionEx<ExtraServiceViewModel> extraServicesDictionary;
		ICommand editOrder;
		decimal totalPrice;
		decimal totalTime;
		RepeateEvery repeateEvery;
		List<ServiceTree> services;
		ServiceInfo roomsService;
		long? roomsCount;
		ServiceInfo bathsService;
		long? bathsCount;
		List<ServiceTree> extraServices;
		ServiceInfo baseService;
		SourceType source;
		decimal writtenOffCustomerBalance;
		int id;
		string guid;
		MainServiceViewModel mainService;
		string mainServicesLine;
		UserOrderProfileViewModel userAddress;
		string userAddressLine;
		bool vacuumCleaner;
		string comment;
		Promocode promocodeInfo;
		string promoCode;
		bool isEditable;
		bool isCompleted;
		string internalId;

		#endregion

		public int ExecutorsCount { get; } = 1;

		string OrderGuid
		{
			get { return orderGuid; }
			set
			{
				if (string.Equals(orderGuid, value))
					return;
				orderGuid = value;
				OnPropertyChanged();
			}
		}

		OrderCardInfo OrderDto
		{
			get { return orderDto; }
			set
			{
				// IsFormVisible and IsErrorMessageVisible are computed from OrderDto, so they are
				// raised here too; otherwise bound views would keep stale visibility.
				if (Equals(orderDto, value))
					return;
				orderDto = value;
				OnPropertyChanged(nameof(IsFormVisible));
				OnPropertyChanged(nameof(IsErrorMessageVisible));
				OnPropertyChanged();
			}
		}

		public ExecutiveInfo Executive
		{
			get { return executive; }
			set
			{
				if (Equals(executive, value))
					return;
				executive = value;
				OnPropertyChanged();
			}
		}

		public OrderTimeRange TimeRange
		{
			get { return timeRange; }
			set
			{
				if (Equals(timeRange, value))
					return;
				timeRange = value;
				OnPropertyChanged();
			}
		}

		public ObservableCollectionEx<ExtraServiceViewModel> ExtraServicesDictionary
		{
			get { return extraServicesDictionary; }
			set
			{
				if (Equals(extraServicesDictionary, value))
					return;
				extraServicesDictionary = value;
				// IsTurbo and FullTotalTime read this collection, so both are re-announced
				// whenever it is replaced.
				OnPropertyChanged(nameof(IsTurbo));
				OnPropertyChanged(nameof(FullTotalTime));
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Shared by both public constructors; it starts in the loading state so neither the form
		/// nor the error message shows before data arrives.
		/// </summary>
		OrderDetailsViewModel()
		{
			Loading = true;
			EditOrder = new Command(EditOrderHandler);
		}

		/// <summary>
		/// Building from a ready model skips the fetch in OnAppearing, because OrderDto is set here
		/// and OnAppearing only loads when it is null; nothing is left loading, so the form shows.
		/// </summary>
		public OrderDetailsViewModel(OrderCardInfo model) : this()
		{
			Loading = false;
			InitFromDto(model);
		}

		/// <summary>
		/// Only stores the guid; the order itself is fetched later in OnAppearing because OrderDto
		/// is still null.
		/// </summary>
		public OrderDetailsViewModel(string orderGuid):this()
		{
			Loading = true;
			OrderGuid = orderGuid;
		}

		/// <summary>
		/// Receives the answer of a confirmation prompt; nothing happens unless it is true.
		/// Navigation to the orders list happens only when the API reports a successful cancel, so
		/// on failure the user stays on this page.
		/// </summary>
		public async void CancelOrderHandler(bool answer)
		{
			if(!answer)
				return;

			await ClientApp.Locator.NavigationService.RunWithLoadingDialog(AppResources.Loading, async () =>
			{
				var result = await ClientApp.Locator.ClientServiceApi.CancelOrder(OrderGuid);
				if (result)
				{
					var vm = new OrdersList.OrdersListViewModel();
					await
						ClientApp.Locator.NavigationService.ChangeMainPageTo(
							await vm.PreparePage(typeof (View.OrdersList.OrdersListPage)), true);
				}
			});
		}

		public string SubscriptionLine
		{
			get { return GenerateSubscriptionInfo(); }
		}

		public ICommand EditOrder
		{
			get { return editOrder; }
			private set
			{
				if (Equals(editOrder, value))
					return;
				editOrder = value;
				OnPropertyChanged();
			}
		}

		public decimal TotalPrice
		{
			get { return totalPrice; }
			set
			{
				if (Equals(totalPrice, value))
					return;
				totalPrice = value;
				OnPropertyChanged();
			}
		}

		public decimal TotalTime
		{
			get { return totalTime; }
			set
			{
				if (Equals(totalTime, value))
					return;
				totalTime = value;
				OnPropertyChanged(nameof(FullTotalTime));
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// With turbo, the displayed duration passes through RoundTurboTime; otherwise it equals
		/// TotalTime.
		/// </summary>
		public decimal FullTotalTime => IsTurbo ? Helpers.OrderCalculator.RoundTurboTime(TotalTime) : TotalTime;

	    /// <summary>
	    /// A null collection or a missing turbo entry makes the comparison false, so IsTurbo is
	    /// false before InitFromDto runs.
	    /// </summary>
	    public bool IsTurbo => ExtraServicesDictionary?
	        .FirstOrDefault(x => x.ServiceInfo.Alias == "vbr_add_turbo")?.Count > 0;

	    public RepeateEvery RepeateEvery
		{
			get { return repeateEvery; }
			set
			{
				if (repeateEvery == value)
					return;
				repeateEvery = value;
				OnPropertyChanged(nameof(SubscriptionLine));
				OnPropertyChanged();
			}
		}

		public List<ServiceTree> Services
		{
			get { return services; }
			set
			{
				if (Equals(services, value))
					return;
				services = value;
				OnPropertyChanged();
			}
		}

		public ServiceInfo RoomsService
		{
			get { return roomsService; }
			set
			{
				if (Equals(roomsService, value))
					return;
				roomsService = value;
				OnPropertyChanged();
			}
		}

		public long? RoomsCount
		{
			get { return roomsCount; }
			set
			{
				if (Equals(roomsCount, value))
					return;
				roomsCount = value;
				OnPropertyChanged();
			}
		}

		public ServiceInfo BathsService
		{
			get { return bathsService; }
			set
			{
				if (Equals(bathsService, value))
					return;
				bathsService = value;
				OnPropertyChanged();
			}
		}

		public long? BathsCount
		{
			get { return bathsCount; }
			set
			{
				if (Equals(bathsCount, value))
					return;
				bathsCount = value;
				OnPropertyChanged();
			}
		}

		public List<ServiceTree> ExtraServices
		{
			get { return extraServices; }
			set
			{
				if (Equals(extraServices, value))
					return;
				extraServices = value;
				OnPropertyChanged();
			}
		}

		public ServiceInfo BaseService
		{
			get { return baseService; }
			set
			{
				if (Equals(baseService, value))
					return;
				baseService = value;
				OnPropertyChanged();
			}
		}

		public Contract.SourceType Source
		{
			get { return source; }
			set
			{
				if (source == value)
					return;
				source = value;
				OnPropertyChanged();
			}
		}

		public bool WithBalance => WrittenOffCustomerBalance > 0;

		public decimal WrittenOffCustomerBalance
		{
			get { return writtenOffCustomerBalance; }
			set
			{
				if (Equals(writtenOffCustomerBalance, value))
					return;
				writtenOffCustomerBalance = value;
				OnPropertyChanged(nameof(WithBalance));
				OnPropertyChanged();
			}
		}

		public int Id
		{
			get { return id; }
			set
			{
				if (id == value)
					return;
				id = value;
				OnPropertyChanged();
			}
		}

		public string Guid
		{
			get { return guid; }
			set
			{
				if (string.Equals(guid, value))
					return;
				guid = value;
				OnPropertyChanged();
			}
		}

		public MainServiceViewModel MainService
		{
			get { return mainService; }
			set
			{
				if (Equals(mainService, value))
					return;
				mainService = value;
				OnPropertyChanged();
			}
		}

		public string MainServicesLine
		{
			get { return mainServicesLine; }
			set
			{
				if (string.Equals(mainServicesLine, value))
					return;
				mainServicesLine = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Exactly one of these is true once loading ends: the form when an order was loaded, the
		/// error message when none was.
		/// </summary>
		public bool IsFormVisible => OrderDto != null && !Loading;
		public bool IsErrorMessageVisible => OrderDto == null && !Loading;

		public UserOrderProfileViewModel UserAddress
		{
			get { return userAddress; }
			set
			{
				if (Equals(userAddress, value))
					return;
				userAddress = value;
				OnPropertyChanged();
			}
		}

		public string UserAddressLine
		{
			get { return userAddressLine; }
			set
			{
				if (string.Equals(userAddressLine, value))
					return;
				userAddressLine = value;
				OnPropertyChanged();
			}
		}

		public bool VacuumCleaner
		{
			get { return vacuumCleaner; }
			set
			{
				if (vacuumCleaner == value)
					return;
				vacuumCleaner = value;
				OnPropertyChanged();
			}
		}

		public string Comment
		{
			get { return comment; }
			set
			{
				if (string.Equals(comment, value))
					return;
				comment = value;
				OnPropertyChanged();
			}
		}

		public Promocode PromocodeInfo
		{
			get { return promocodeInfo; }
			set
			{
				if (Equals(promocodeInfo, value))
					return;
				promocodeInfo = value;
				OnPropertyChanged();
			}
		}

		public string PromoCode
		{
			get { return promoCode; }
			set
			{
				if (string.Equals(promoCode, value))
					return;
				promoCode = value;
				OnPropertyChanged();
			}
		}

		public bool IsEditable
		{
			get { return isEditable; }
			set
			{
				if (isEditable == value)
					return;
				isEditable = value;
				OnPropertyChanged();
			}
		}

		public bool IsCompleted
		{
			get { return isCompleted; }
			set
			{
				if (isCompleted == value)
					return;
				isCompleted = value;
				OnPropertyChanged();
			}
		}

		public OrderStatus Status { get; }

		public OrderTimeSlotsViewModel TimeSlots { get; set; }

		public bool IsValid => OrderDto != null;

		public string InternalId
		{
			get { return internalId; }
			set
			{
				if (string.Equals(internalId, value))
					return;
				internalId = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Loads only when OrderDto is null, which is the guid constructor path.
		/// </summary>
		public override async Task OnAppearing()
		{
			await base.OnAppearing();

			if (OrderDto == null)
			{
				await ClientApp.Locator.NavigationService.RunWithLoadingDialog(AppResources.Loading, async () =>
				{
					// Raised before the fetch so both panels hide while the dialog is shown.
					OnPropertyChanged(nameof(IsErrorMessageVisible));
					OnPropertyChanged(nameof(IsFormVisible));
					var dto = await ClientApp.Locator.ClientServiceApi.GetOrder(OrderGuid);
					// Cleared right after the order request so the later InitFromDto notices
					// resolve to form or error; a null dto leaves OrderDto null and the error
					// message shows.
					Loading = false;
					// The catalog is loaded before InitFromDto because the task-to-service
					// remapping there runs only when Services is non-empty; a null reply becomes
					// an empty list.
					var services = await ClientApp.Locator.ClientServiceApi.GetAllSevicesTree();
					Services = new List<ServiceTree>(services ?? Enumerable.Empty<ServiceTree>());
					InitFromDto(dto);
				});
			}
		}

		public async void EditOrderHandler()
		{
			var vm = new EditOrderViewModel(OrderDto);
			await ClientApp.Locator.NavigationService.ChangeMainPageTo(await vm.PreparePage(typeof(View.Order.MainPage)), true);
		}

		/// <summary>
		/// Builds "cleaning, N rooms, M baths" text; a count of exactly 1 picks the singular word,
		/// any other value (0, 2, null) the plural, e.g. RoomsCount 2 and BathsCount 1 give plural
		/// rooms and singular bath.
		/// </summary>
		string GenerateMainServicesInfo()
		{
			var format = "{0} {1} {2}, {3} {4}";
			var parameters = new object[]
			{
				AppResources.FlatCleaning,
				RoomsCount,
				(RoomsCount == 1 ? AppResources.RoomsSingleGenitive : AppResources.RoomsPluralGenitive).ToLowerInvariant(),
				BathsCount,
				(BathsCount == 1 ? AppResources.BathsSingleGenitive : AppResources.BathsPluralGenitive).ToLowerInvariant(),
			};
			return string.Format(format, parameters);
		}

		/// <summary>
		/// Once yields the cleaning title plus the once word; the periodic values yield the title,
		/// "one" and the period. Any other enum value throws, and since SubscriptionLine calls this
		/// in its getter, the throw surfaces during binding.
		/// </summary>
		string GenerateSubscriptionInfo()
		{
			var builder = new System.Text.StringBuilder();

			builder.Append(AppResources.FlatCleaning);
			builder.Append(" ");
			if (RepeateEvery == RepeateEvery.Once)
				builder.Append(AppResources.RepeateOnceFeminitive.ToLowerInvariant());
			else
			{
				builder.Append(AppResources.One.ToLower());
				builder.Append(" ");
				switch (RepeateEvery)
				{
					case RepeateEvery.EveryWeek:
						builder.Append(AppResources.OncePerWeek.ToLowerInvariant());
						break;
					case RepeateEvery.Every2Weeks:
						builder.Append(AppResources.OncePer2Week.ToLowerInvariant());
						break;
					case RepeateEvery.EveryMonth:
						builder.Append(AppResources.OncePerMonth.ToLowerInvariant());
						break;
					default:
						throw new System.ArgumentOutOfRangeException();
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Called with null after a failed fetch; the visibility notices still fire first so the
		/// error message appears.
		/// </summary>
		void InitFromDto(OrderCardInfo model)
		{
			OnPropertyChanged(nameof(IsErrorMessageVisible));
			OnPropertyChanged(nameof(IsFormVisible));

			if (model == null)
				return;

			OrderGuid = model.Guid;

			Source = model.Source;
			OrderDto = model;
			WrittenOffCustomerBalance = model.WrittenOffCustomerBalance ?? decimal.Zero;

			// Skipped when the view model was built from a ready model, since Services is then
			// null.
			if (Services != null && Services.Any())
			{
				var vbrServices = Services.FirstOrDefault(s => s.Alias == Constants.VbrAddServicesAlias);

				var oldServices = vbrServices?.Children.ToList();

				foreach (var task in model.Tasks)
				{
					// Replaces each task's service with the catalog entry of the same Guid,
					// searched among top-level services and the children of the
					// additional-services group; a Guid found in neither list leaves the task's
					// Service null.
					task.Service = Services.Union(oldServices ?? new List<ServiceTree>()).FirstOrDefault(s => s.Guid == task.Service.Guid);
				}
			}
			
			InternalId = (model.InternalId ?? string.Empty).ToUpperInvariant();
			Id = model.Id;
		    Executive = model.Tasks?.First().Executive;

			// Collapses tasks to one per service Guid. The first task of a service gets its
			// ServiceAmount raised by 1 and each later duplicate adds 1 more, e.g. three room
			// tasks each starting at 0 become one task with ServiceAmount 3.
			var tasks = new List<TaskInfo>();
            if (model.Tasks != null && model.Tasks.Any())
            {
                // исключаем задачи, которые встречаются больше 1 раза
                foreach (var task in model.Tasks)
                {
                    var existService = tasks.FirstOrDefault(x => x.Service.Guid == task.Service.Guid);
                    if (existService != null)
                    {
                        var existFlatCleanServiceTask = tasks.FirstOrDefault(c => c.Service.Guid == existService.Service.Guid);
                        existFlatCleanServiceTask.ServiceAmount = (existFlatCleanServiceTask.ServiceAmount + 1);
                        // если найден задача совпадающая с текущей, то при плюсуем количество услуг.
                    }
                    else
                    {
                        task.ServiceAmount += 1;
                        tasks.Add(task);
                    }
                }
                // записываем обратно в модель заказа
                model.Tasks = tasks.ToArray();
            }
            // The keys task's MinTime, in hours, is taken out of the end time further down.
            var keyService = model.Tasks?.FirstOrDefault(t => t.Service.Alias == Constants.VbrAddKeysAlias);
            var keyTime = keyService?.Service.MinTime;
            IsCompleted = OrderDto.Status.HasFlag(OrderStatus.Completed)
                || OrderDto.Status.HasFlag(OrderStatus.Archived)
                || OrderDto.Status.HasFlag(OrderStatus.Cancelled);

		    // An in-progress order is treated like a completed one for editing purposes.
		    var isMonthDone = OrderDto.Status.HasFlag(OrderStatus.Inprogress);

			// Negative payment prices are shown as zero, e.g. -50 becomes 0.
			TotalPrice = model.PaymentPrice > decimal.Zero ? model.PaymentPrice : decimal.Zero;
			// With a single executor the end time moves earlier by the keys time, e.g. end 14:00
			// and MinTime 0.5 give 13:30. OrderDto is the same object as model, so this shifted
			// end is what the duration below uses.
			OrderDto.DesiredEndTime = OrderDto.ExecutorCount != 1
				? OrderDto.DesiredEndTime
				: OrderDto.DesiredEndTime?.AddHours((double)(keyTime ?? decimal.Zero) * -1);

			// Continuing the example, start 10:00 and shifted end 13:30 give TotalTime 3.5 hours;
			// both times must be present because Value is read.
			var totalTime = model.DesiredEndTime - model.DesiredStartTime;
			TotalTime = (decimal)totalTime.Value.TotalHours;

			// Everything except the base, room and bath tasks counts as an extra; aliases compare
			// case-insensitively. The same filter feeds the view-mode collection here and the
			// ExtraServices list below.
			ExtraServicesDictionary = new ObservableCollectionEx<ExtraServiceViewModel>(model
				.Tasks
				.Where(x => !string.Equals(x.Service.Alias, Constants.VbrBasePriseAlias, System.StringComparison.InvariantCultureIgnoreCase)
				            && !string.Equals(x.Service.Alias, Constants.VbrBathRoomAlias, System.StringComparison.InvariantCultureIgnoreCase)
				            && !string.Equals(x.Service.Alias, Constants.VbrRoomAlias, System.StringComparison.InvariantCultureIgnoreCase))
				.Select(x => new ExtraServiceViewModel(x.Service, x,
					ExtraServiceMode.View)));
			ExtraServices = new List<ServiceTree>(model
				.Tasks
				.Where(x => !string.Equals(x.Service.Alias, Constants.VbrBasePriseAlias, System.StringComparison.InvariantCultureIgnoreCase)
				            && !string.Equals(x.Service.Alias, Constants.VbrBathRoomAlias, System.StringComparison.InvariantCultureIgnoreCase)
				            && !string.Equals(x.Service.Alias, Constants.VbrRoomAlias, System.StringComparison.InvariantCultureIgnoreCase))
				.Select(x => new ServiceTree(x.Service))
				.ToList());

			// Room and bath counts come from the merged ServiceAmount, so they equal the number of
			// original tasks for that service; the order is expected to contain both a room task
			// and a bath task.
			var roomInfo = model.Tasks.FirstOrDefault(x => x.Service.Alias == Constants.VbrRoomAlias);

			RoomsService = roomInfo.Service;
			RoomsCount = roomInfo.ServiceAmount;

			var bathInfo = model.Tasks.FirstOrDefault(x => x.Service.Alias == Constants.VbrBathRoomAlias);
			BathsService = bathInfo.Service;
			BathsCount = bathInfo.ServiceAmount;

			BaseService = model.Tasks.Select(x => x.Service).FirstOrDefault(x => x.Alias == Constants.VbrBasePriseAlias);

			// Times are converted to local time, which the 24-hour editing check below compares
			// against DateTime.Now.
			TimeRange = new OrderTimeRange
			{
				StartTime = model.DesiredStartTime.Value.ToLocalTime(),
				EndTime = model.DesiredEndTime?.ToLocalTime()
			};

		    // Editing is allowed only more than 24 hours before the start and while the order is
		    // neither finished nor in progress, e.g. a start 30 hours away allows it and one 20
		    // hours away does not.
		    IsEditable = (TimeRange.StartTime - System.DateTime.Now).TotalHours > 24d
                         && !IsCompleted && !isMonthDone;

			MainServicesLine = GenerateMainServicesInfo();
			UserAddressLine = model.Address.ToShowableString();
			// A missing repeat value becomes the enum default, and its setter also refreshes
			// SubscriptionLine.
			RepeateEvery = model.RepeateEvery.GetValueOrDefault();
		}
	}
}

/*
 * Drives a screen where the user picks a date and then sees either the general list of order time
 * slots or the favorite executives free that day for the order's category, address and duration.
 * On appearing, it first asks the service whether any favorite executive exists, then decides
 * which of the two lists to reload. The SelectDate and ChooseFavoriteExecutive commands clear the
 * current choices and reload whichever list the IsUserChooseFavoriteExecutive flag points to.
 * Every load searches one window per day, from 08:00 (or four hours past the current hour for
 * today) to 22:00. The Loading and ExecutiveLoading flags also act as a guard that makes both
 * commands ignore taps while a request runs.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalvadex.Mobile.Contract.Dto;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using MoreLinq;
using Zalvadex.Mobile.Client.Models;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Order
{
    /// <summary>
    /// Loading, OnPropertyChanged and OnAppearing are inherited from BasePageViewModel, since they
    /// are used here but not declared.
    /// </summary>
    public class OrderTimeSlotsViewModel : BasePageViewModel
    {
        private string categoryId;
        private string executiveId;
        private ICommand chooseFavoriteExecutive;
        private string orderId;
        private long duration;
        private DateTime baseDate;
        private DateTime? selectedDate;
        private TimeSlot selectedTimeSlot;
        private string[] servisesIds;
        private IEnumerable timeSlots;
        private bool isUserHasFavoiteExecutives;
        private bool isUserChooseFavoriteExecutive;
        private IEnumerable favoriteExecutives;
        private bool executiveLoading;
        private string serializedAddress;
        private ICommand selectDate;
        private ICommand seletedTimeSlotChanged;
        private AddressInfo userAddress;
        /// <summary>
        /// Defaults to 1, so a slot search asks for a single executive unless ExecutorsCount is
        /// set.
        /// </summary>
        private int executorsCount = 1;

        public OrderTimeSlotsViewModel()
        {
            // Both lists start empty rather than null, so bindings have a collection to show
            // before the first load.
            TimeSlots = new List<TimeSlot>();
            FavoriteExecutives = new List<ExecutiveInfo>();
            SelectDate = new Command(async date =>
            {
                // Ignoring the tap while a request is running keeps two loads from overlapping and
                // writing their results in the wrong order.
                if (Loading || ExecutiveLoading) return;
                SelectedDate = (DateTime?) date;
                // Clearing the lists and the choice first means the view never shows slots or
                // executives left over from the previous day.
                TimeSlots = null;
                SelectedTimeSlot = null;
                FavoriteExecutives = null;
                // A null command parameter gives a null SelectedDate, and then LoadTimeSlots
                // returns at once while LoadFavoriteExecutives falls back to today.
                await (IsUserChooseFavoriteExecutive ? LoadFavoriteExecutives() : LoadTimeSlots());
            });
            // The cast accepts a TimeSlot or null; any other parameter type throws
            // InvalidCastException.
            SeletedTimeSlotChanged = new Command(timeSlot => { SelectedTimeSlot = (TimeSlot) timeSlot; });
            ChooseFavoriteExecutive = new Command(async () =>
            {
                if (Loading || ExecutiveLoading) return;
                // Flips between favorites mode and general-slots mode, then clears both lists so
                // the other mode's data is not left on screen.
                IsUserChooseFavoriteExecutive = !IsUserChooseFavoriteExecutive;
                SelectedTimeSlot = null;
                FavoriteExecutives = null;
                TimeSlots = null;
                await (IsUserChooseFavoriteExecutive ? LoadFavoriteExecutives() : LoadTimeSlots());
            });
        }

        /// <summary>
        /// Restores the mode when the page comes back. Only when the user has favorites and a date
        /// and slot were already chosen does it ask which favorite executives are free that day. It
        /// switches to favorites mode if the selected slot's first executive is among them. Every
        /// other case loads the general slots.
        /// </summary>
        private async Task LoadTimeSlotsOrFavoriteSlots()
        {
            await CheckIsUserHasFavoriteExecutives();
            if (IsUserHasFavoiteExecutives && SelectedDate != null && SelectedTimeSlot != null)
            {
                SerializedAddress = UserAddress.ToSearchExecutivesString();
                var date = SelectedDate.Value;
                // Worked example: at 13:25 today the start is date.Date plus 17 hours, giving
                // 17:00; for any other day the start is 08:00.
                var startSearch = date.Date == DateTime.Now.Date ? date.Date.AddHours(DateTime.Now.Hour + 4) : date.Date.AddHours(8);
                var endSearch = date.Date.AddHours(22);
                Loading = true;
                // Each bound is turned into milliseconds since the Unix epoch, minus the local
                // zone's base offset. With an offset of +03:00, 17:00 local is sent as 14:00 UTC.
                var availableFavoriteExecutives = await ClientApp.Locator.ClientServiceApi.GetFavoriteExutives(CategoryId, SerializedAddress, Duration,
                    (long)(startSearch - new DateTime(1970, 1, 1) - TimeZoneInfo.Local.BaseUtcOffset).TotalMilliseconds,
                    (long)(endSearch - new DateTime(1970, 1, 1) - TimeZoneInfo.Local.BaseUtcOffset).TotalMilliseconds,
                    OrderId, ExecutiveId);

                Loading = false;
                // Если избранные исполнители доступны
                if (availableFavoriteExecutives
                        .Select(e => e.Guid)
                        .Contains(SelectedTimeSlot?.Executives?.FirstOrDefault()?.Guid))
                {
                    // The match uses only the first executive of the selected slot. If the slot
                    // has no executives, the lookup yields null, which matches only a favorite
                    // whose Guid is null.
                    IsUserChooseFavoriteExecutive = true;
                    await LoadFavoriteExecutives();
                }
                else
                {
                    IsUserChooseFavoriteExecutive = false;
                    await LoadTimeSlots();
                }
            }
            else
                await LoadTimeSlots();
        }

        /// <summary>
        /// The base page logic runs first, then the lists are rebuilt, so each return to the page
        /// refreshes availability.
        /// </summary>
        public override async Task OnAppearing()
        {
            await base.OnAppearing();
            await LoadTimeSlotsOrFavoriteSlots();
        }

        private async Task LoadTimeSlots()
        {
            // Without a date there is nothing to search, and the Loading flag is left untouched.
            if (SelectedDate == null)
                return;
            Loading = true;
            // Refreshed on every slot load, because LoadFavoriteExecutives reads SerializedAddress
            // without setting it.
            SerializedAddress = UserAddress.ToSearchExecutivesString();
            OnPropertyChanged(nameof(Loading));
            var date = SelectedDate ?? DateTime.Now;
            var startSearch = date.Date == DateTime.Now.Date ? date.Date.AddHours(DateTime.Now.Hour + 4) : date.Date.AddHours(8);
            var endSearch = date.Date.AddHours(22);
            // Late in the day the start passes 22:00; for example, at 19:00 today it becomes
            // 23:00. Then no request is sent, and TimeSlots keeps its previous value, which is
            // null after either command has cleared it.
            if (startSearch <= endSearch)
            {
                // Both bounds go out as Unix milliseconds in UTC, together with the executive
                // count, serialized address, order id and service ids.
                var slotsRequest = new OrdersSlotsBindingModel
                {
                    StartTimeIntervalUnixMs = (long)startSearch.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds,
                    EndTimeIntervalUnixMs = (long)endSearch.ToUniversalTime().Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds,
                    ExecutivesCount = ExecutorsCount,
                    OrderAddress = SerializedAddress,
                    OrderId = OrderId,
                    ServicesIds = ServisesIds
                };
                var slots = await ClientApp.Locator.ClientServiceApi.FindOrderSlots(slotsRequest);
                // A null or empty reply leaves TimeSlots and SelectedTimeSlot unchanged.
                if (slots != null && slots.Any())
                {
                    // Executives and Services are lazy Select queries over the reply, so they are
                    // re-evaluated each time they are enumerated. Time is the epoch in UTC plus
                    // OrdersStartTimeUnixMs, converted to local time; 3600000 ms becomes 01:00 UTC
                    // on the epoch day.
                    var data = slots.Select(slot => new TimeSlot
                    {
                        Executives = slot.Executives.Select(e => new ExecutiveSlotInfo
                        {
                            Guid = e.Guid,
                            Services = e.Services.Select(s => new ExecutiveSlotService { Guid = s.Guid, Count = s.Count }),
                            LastName = e.LastName,
                            FirstName = e.FirstName,
                            Avatar = e.Avatar,
                            ScheduledOnUnixMs = e.ScheduledOnUnixMs
                        }),
                        Time = (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(slot.OrdersStartTimeUnixMs)).ToLocalTime()
                    }).ToList();
                    // OrderBy is stable, and MoreLinq's DistinctBy keeps the first item per key.
                    // So two slots at 10:00 from different executives collapse into the one the
                    // server listed first.
                    data = data.OrderBy(x => x.Time).Distinct().DistinctBy(x => x.Time).ToList();
                    if (SelectedTimeSlot != null)
                    {
                        // Keeps the user's choice when the new list still has a slot at the same
                        // time. The selection is swapped to the fresh instance so its executives
                        // are current.
                        var currentTimeSlot = data.FirstOrDefault(x => x.Time == SelectedTimeSlot.Time);
                        if (currentTimeSlot != null)
                        {
                            SelectedTimeSlot = currentTimeSlot;
                            data = data.OrderBy(x => x.Time).ToList();

                        }
                        else
                        {
                            // The chosen time is gone, so the selection falls back to the earliest
                            // slot and the favorite list is dropped.
                            SelectedTimeSlot = data.FirstOrDefault();
                            FavoriteExecutives = null;
                        }
                    }
                    else
                    {
                        // The list is non-empty here because the reply had at least one slot, so
                        // the earliest slot becomes the default choice.
                        SelectedTimeSlot = data.Any() ? data[0] : null;
                    }
                    TimeSlots = data;
                    OnPropertyChanged(nameof(TimeSlots));
                    OnPropertyChanged(nameof(SelectedTimeSlot));
                    OnPropertyChanged(nameof(Loading));

                }
            }

            // Reached whenever a date was set, including when the window was empty or no slots
            // came back.
            Loading = false;
        }

        /// <summary>
        /// Raising both flags keeps IsFavoriteTimeSlotsNotAvailible false during the request, so
        /// "none available" is not shown while loading. The address used is whatever
        /// SerializedAddress was last set to.
        /// </summary>
        private async Task LoadFavoriteExecutives()
        {
            Loading = true;
            ExecutiveLoading = true;
            // Unlike LoadTimeSlots, a missing date falls back to today instead of returning early.
            var date = SelectedDate ?? DateTime.Now;
            var startSearch = date.Date == DateTime.Now.Date ? date.Date.AddHours(DateTime.Now.Hour + 4) : date.Date.AddHours(8);
            var endSearch = date.Date.AddHours(22);

            // The reply replaces the list outright. A null or empty reply makes
            // IsFavoriteTimeSlotsNotAvailible true once the flags drop in favorites mode.
            FavoriteExecutives = await ClientApp.Locator.ClientServiceApi.GetFavoriteExutives(CategoryId, SerializedAddress, Duration,
                (long)(startSearch - new DateTime(1970, 1, 1) - TimeZoneInfo.Local.BaseUtcOffset).TotalMilliseconds,
                (long)(endSearch - new DateTime(1970, 1, 1) - TimeZoneInfo.Local.BaseUtcOffset).TotalMilliseconds,
                OrderId, ExecutiveId);

            // Clearing ExecutiveLoading raises IsFavoriteTimeSlotsNotAvailible, so the empty-state
            // indicator is evaluated again.
            ExecutiveLoading = false;
            Loading = false;
        }

        /// <summary>
        /// Any non-null reply for the category counts as the user having at least one favorite
        /// executive.
        /// </summary>
        private async Task CheckIsUserHasFavoriteExecutives()
        {
            Loading = true;
            var favoriteExecutive = await ClientApp.Locator.ClientServiceApi.GetAnyFavoriteExutive(CategoryId);
            IsUserHasFavoiteExecutives = favoriteExecutive != null;
            Loading = false;
        }

        /// <summary>
        /// Like the other setters below, it returns early when the value is unchanged so bindings
        /// are not notified needlessly; strings are compared ordinally.
        /// </summary>
        public string CategoryId
        {
            get { return categoryId; }
            set
            {
                if (string.Equals(categoryId, value, StringComparison.Ordinal))
                    return;
                categoryId = value;
                OnPropertyChanged(nameof(CategoryId));
            }
        }

        public string ExecutiveId
        {
            get { return executiveId; }
            set
            {
                if (string.Equals(executiveId, value, StringComparison.Ordinal))
                    return;
                executiveId = value;
                OnPropertyChanged(nameof(ExecutiveId));
            }
        }

        public ICommand ChooseFavoriteExecutive
        {
            get { return chooseFavoriteExecutive; }
            set
            {
                if (Equals(chooseFavoriteExecutive, value))
                    return;
                chooseFavoriteExecutive = value;
                OnPropertyChanged(nameof(ChooseFavoriteExecutive));
            }
        }

        public string OrderId
        {
            get { return orderId; }
            set
            {
                if (string.Equals(orderId, value, StringComparison.Ordinal))
                    return;
                orderId = value;
                OnPropertyChanged(nameof(OrderId));
            }
        }

        public long Duration
        {
            get { return duration; }
            set
            {
                if (duration == value)
                    return;
                duration = value;
                OnPropertyChanged(nameof(Duration));
            }
        }

        public DateTime BaseDate
        {
            get { return baseDate; }
            set
            {
                if (Equals(baseDate, value))
                    return;
                baseDate = value;
                OnPropertyChanged(nameof(BaseDate));
            }
        }

        public DateTime? SelectedDate
        {
            get { return selectedDate; }
            set
            {
                if (selectedDate == value)
                    return;
                selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
            }
        }

        /// <summary>
        /// Also notifies Executive, because that property is computed from the selected slot.
        /// </summary>
        public TimeSlot SelectedTimeSlot
        {
            get { return selectedTimeSlot; }
            set
            {
                if (Equals(selectedTimeSlot, value))
                    return;
                selectedTimeSlot = value;
                OnPropertyChanged(nameof(Executive));
                OnPropertyChanged(nameof(SelectedTimeSlot));
            }
        }

        /// <summary>
        /// Equals on arrays compares references, so a new array holding the same ids still counts
        /// as a change.
        /// </summary>
        public string[] ServisesIds
        {
            get { return servisesIds; }
            set
            {
                if (Equals(servisesIds, value))
                    return;
                servisesIds = value;
                OnPropertyChanged(nameof(ServisesIds));
            }
        }

        public int ExecutorsCount
        {
            get { return executorsCount; }
            set
            {
                if (executorsCount == value) return;
                executorsCount = value;
                OnPropertyChanged(nameof(ExecutorsCount));
            }
        }

        /// <summary>
        /// Null when no slot is selected or the slot has no executives.
        /// </summary>
        public ExecutiveSlotInfo Executive => SelectedTimeSlot?.Executives?.FirstOrDefault();

        /// <summary>
        /// List values compare by reference, so every freshly built list counts as a change.
        /// </summary>
        public IEnumerable TimeSlots
        {
            get { return timeSlots; }
            set
            {
                if (Equals(timeSlots, value))
                    return;
                timeSlots = value;
                OnPropertyChanged(nameof(TimeSlots));
            }
        }

        public bool IsUserHasFavoiteExecutives
        {
            get { return isUserHasFavoiteExecutives; }
            set
            {
                if (isUserHasFavoiteExecutives == value) return;
                isUserHasFavoiteExecutives = value;
                OnPropertyChanged(nameof(IsUserHasFavoiteExecutives));
            }
        }

        /// <summary>
        /// Notifies IsFavoriteTimeSlotsNotAvailible too, because that property depends on the mode.
        /// </summary>
        public bool IsUserChooseFavoriteExecutive
        {
            get { return isUserChooseFavoriteExecutive; }
            set
            {
                if (isUserChooseFavoriteExecutive == value) return;
                isUserChooseFavoriteExecutive = value;
                OnPropertyChanged(nameof(IsFavoriteTimeSlotsNotAvailible));
                OnPropertyChanged(nameof(IsUserChooseFavoriteExecutive));
            }
        }

        /// <summary>
        /// True only in favorites mode, with no load running, and a missing or empty list. If the
        /// list is not an IEnumerable of objects, for example a sequence of value types, the cast
        /// yields null and the result is true.
        /// </summary>
        public bool IsFavoriteTimeSlotsNotAvailible
        {
            get
            {
                if (!IsUserChooseFavoriteExecutive)
                    return false;
                if (Loading || ExecutiveLoading) return false;
                var executives = FavoriteExecutives as IEnumerable<object>;
                return executives == null || !executives.Any();
            }
        }

        /// <summary>
        /// A change here notifies IsFavoriteTimeSlotsNotAvailible as well, since emptiness of this
        /// list decides it.
        /// </summary>
        public IEnumerable FavoriteExecutives
        {
            get { return favoriteExecutives; }
            set
            {
                if (Equals(favoriteExecutives, value))
                    return;
                favoriteExecutives = value;
                OnPropertyChanged(nameof(IsFavoriteTimeSlotsNotAvailible));
                OnPropertyChanged(nameof(FavoriteExecutives));
            }
        }

        /// <summary>
        /// Read by both commands as a busy guard and by IsFavoriteTimeSlotsNotAvailible to hide the
        /// empty state.
        /// </summary>
        public bool ExecutiveLoading
        {
            get { return executiveLoading; }
            set
            {
                if (executiveLoading == value) return;
                executiveLoading = value;
                OnPropertyChanged(nameof(IsFavoriteTimeSlotsNotAvailible));
                OnPropertyChanged(nameof(ExecutiveLoading));
            }
        }

        /// <summary>
        /// Holds the address string sent with both slot and favorite searches; LoadTimeSlots and
        /// LoadTimeSlotsOrFavoriteSlots set it.
        /// </summary>
        public string SerializedAddress
        {
            get { return serializedAddress; }
            set
            {
                if (string.Equals(serializedAddress, value, StringComparison.Ordinal))
                    return;
                serializedAddress = value;
                OnPropertyChanged(nameof(SerializedAddress));
            }
        }

        public ICommand SelectDate
        {
            get { return selectDate; }
            set
            {
                if (Equals(selectDate, value))
                    return;
                selectDate = value;
                OnPropertyChanged(nameof(SelectDate));
            }
        }

        public ICommand SeletedTimeSlotChanged
        {
            get { return seletedTimeSlotChanged; }
            set
            {
                if (Equals(seletedTimeSlotChanged, value))
                    return;
                seletedTimeSlotChanged = value;
                OnPropertyChanged(nameof(SeletedTimeSlotChanged));
            }
        }

        /// <summary>
        /// Source of SerializedAddress; assigning a new address does not start a reload by itself.
        /// </summary>
        public AddressInfo UserAddress
        {
            get { return userAddress; }
            set
            {
                if (Equals(userAddress, value))
                    return;
                userAddress = value;
                OnPropertyChanged(nameof(UserAddress));
            }
        }
    }
}

/*
 * Shows one executive and buttons for their free start times. The name, rating and avatar are
 * bound into an ExecutiveInfoBlock. Setting AvailableTimeSlots or ServisesIds runs Build, which
 * clears the buttons and makes one TimeSlot per span. Each slot carries a single ExecutiveSlotInfo
 * built from the current properties, the BindingContext guid and the requested services counted by
 * id. Each button compares against SelectedTimeSlot and runs SeletedTimeSlotChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Zalvadex.Mobile.Client.Models;
using Zalvadex.Mobile.Contract.Dto;

namespace Zalvadex.Mobile.Client.View.Controls
{
    /// <summary>
    /// A favourite executive (the BindingContext) with their free start times; tapping one runs
    /// SeletedTimeSlotChanged with a slot of that executive doing all ServisesIds.
    /// </summary>
    public class FavoriteExecutiveBlock : ContentView
    {
        /// <summary>
        /// The name, rating and avatar have no callback. Build reads them when it runs, so slots
        /// already built keep the values they had at that moment.
        /// </summary>
        public static readonly BindableProperty FirstNameProperty =
            BindableProperty.Create(nameof(FirstName), typeof(string), typeof(FavoriteExecutiveBlock));

        public static readonly BindableProperty LastNameProperty =
            BindableProperty.Create(nameof(LastName), typeof(string), typeof(FavoriteExecutiveBlock));

        public static readonly BindableProperty RatingProperty =
            BindableProperty.Create(nameof(Rating), typeof(double), typeof(FavoriteExecutiveBlock), 0d);

        public static readonly BindableProperty AvatarProperty =
            BindableProperty.Create(nameof(Avatar), typeof(string), typeof(FavoriteExecutiveBlock));

        /// <summary>
        /// Assigning this or ServisesIds rebuilds every button. Adding items to the same collection
        /// does not.
        /// </summary>
        public static readonly BindableProperty AvailableTimeSlotsProperty =
            BindableProperty.Create(nameof(AvailableTimeSlots), typeof(IEnumerable<Timespan>), typeof(FavoriteExecutiveBlock),
                propertyChanged: (bindable, oldValue, newValue) => ((FavoriteExecutiveBlock)bindable).Build());

        public static readonly BindableProperty ServisesIdsProperty =
            BindableProperty.Create(nameof(ServisesIds), typeof(string[]), typeof(FavoriteExecutiveBlock),
                propertyChanged: (bindable, oldValue, newValue) => ((FavoriteExecutiveBlock)bindable).Build());

        public static readonly BindableProperty SeletedTimeSlotChangedProperty =
            BindableProperty.Create(nameof(SeletedTimeSlotChanged), typeof(ICommand), typeof(FavoriteExecutiveBlock));

        public static readonly BindableProperty SelectedTimeSlotProperty =
            BindableProperty.Create(nameof(SelectedTimeSlot), typeof(TimeSlot), typeof(FavoriteExecutiveBlock));

        private readonly FlexLayout _slots = new FlexLayout { Wrap = FlexWrap.Wrap };

        public string FirstName
        {
            get { return (string)GetValue(FirstNameProperty); }
            set { SetValue(FirstNameProperty, value); }
        }

        public string LastName
        {
            get { return (string)GetValue(LastNameProperty); }
            set { SetValue(LastNameProperty, value); }
        }

        public double Rating
        {
            get { return (double)GetValue(RatingProperty); }
            set { SetValue(RatingProperty, value); }
        }

        public string Avatar
        {
            get { return (string)GetValue(AvatarProperty); }
            set { SetValue(AvatarProperty, value); }
        }

        public IEnumerable<Timespan> AvailableTimeSlots
        {
            get { return (IEnumerable<Timespan>)GetValue(AvailableTimeSlotsProperty); }
            set { SetValue(AvailableTimeSlotsProperty, value); }
        }

        public string[] ServisesIds
        {
            get { return (string[])GetValue(ServisesIdsProperty); }
            set { SetValue(ServisesIdsProperty, value); }
        }

        public ICommand SeletedTimeSlotChanged
        {
            get { return (ICommand)GetValue(SeletedTimeSlotChangedProperty); }
            set { SetValue(SeletedTimeSlotChangedProperty, value); }
        }

        public TimeSlot SelectedTimeSlot
        {
            get { return (TimeSlot)GetValue(SelectedTimeSlotProperty); }
            set { SetValue(SelectedTimeSlotProperty, value); }
        }

        public FavoriteExecutiveBlock()
        {
            var info = new ExecutiveInfoBlock();
            info.SetBinding(ExecutiveInfoBlock.FirstNameProperty, new Binding(nameof(FirstName), source: this));
            info.SetBinding(ExecutiveInfoBlock.LastNameProperty, new Binding(nameof(LastName), source: this));
            info.SetBinding(ExecutiveInfoBlock.RatingProperty, new Binding(nameof(Rating), source: this));
            info.SetBinding(ExecutiveInfoBlock.AvatarProperty, new Binding(nameof(Avatar), source: this));
            Content = new StackLayout { Children = { info, _slots } };
        }

        private void Build()
        {
            _slots.Children.Clear();
            if (AvailableTimeSlots == null)
                return;

            // Repeated ids become counts. ["a","b","a"] gives a with Count 2 and b with Count 1. A
            // null ServisesIds gives an empty list.
            var services = (ServisesIds ?? new string[0]).GroupBy(id => id)
                .Select(g => new ExecutiveSlotService { Guid = g.Key, Count = g.Count() }).ToList();
            foreach (var span in AvailableTimeSlots)
            {
                // StartJS is milliseconds since the Unix epoch in UTC, and it is shown in local
                // time. For example, 3600000 is 01:00 UTC.
                var slot = new TimeSlot
                {
                    Time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(span.StartJS).ToLocalTime(),
                    Executives = new[]
                    {
                        new ExecutiveSlotInfo
                        {
                            // This is read when Build runs. It is null if the BindingContext is
                            // not an Identity, and changing the BindingContext alone does not
                            // rebuild.
                            Guid = (BindingContext as Identity)?.Guid,
                            FirstName = FirstName,
                            LastName = LastName,
                            Avatar = Avatar,
                            ScheduledOnUnixMs = span.StartJS,
                            Services = services
                        }
                    }
                };
                var button = new SelectableButton { Label = slot.Time.ToString("HH:mm"), Value = slot, WidthRequest = 70, HeightRequest = 40, Margin = 2 };
                // Every button binds to the same SelectedTimeSlot and command, so each one
                // compares its own slot against the shared selection.
                button.SetBinding(SelectableButton.ValueToCheckProperty, new Binding(nameof(SelectedTimeSlot), source: this));
                button.SetBinding(SelectableButton.SelectionCommandProperty, new Binding(nameof(SeletedTimeSlotChanged), source: this));
                _slots.Children.Add(button);
            }
        }
    }
}

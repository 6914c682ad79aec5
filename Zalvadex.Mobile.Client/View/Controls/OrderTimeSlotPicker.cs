/*
 * Shows the start-time buttons for the chosen day, with a busy indicator above them. Assigning
 * TimeSlots or SelectedDate runs Build, which clears the buttons and adds one per TimeSlot. It
 * adds none while either property is null. Each button compares against SelectedTimeSlot and runs
 * SeletedTimeSlotChanged, and Loading only shows or hides the spinner.
 */
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;
using Zalvadex.Mobile.Client.Models;

namespace Zalvadex.Mobile.Client.View.Controls
{
    /// <summary>
    /// The start times of the chosen day; tapping one runs SeletedTimeSlotChanged with its slot,
    /// and the slot equal to SelectedTimeSlot shows selected.
    /// </summary>
    public class OrderTimeSlotPicker : ContentView
    {
        /// <summary>
        /// Only assigning a new enumerable rebuilds the buttons. Adding items to the same
        /// collection does not.
        /// </summary>
        public static readonly BindableProperty TimeSlotsProperty =
            BindableProperty.Create(nameof(TimeSlots), typeof(IEnumerable), typeof(OrderTimeSlotPicker),
                propertyChanged: (bindable, oldValue, newValue) => ((OrderTimeSlotPicker)bindable).Build());

        public static readonly BindableProperty SeletedTimeSlotChangedProperty =
            BindableProperty.Create(nameof(SeletedTimeSlotChanged), typeof(ICommand), typeof(OrderTimeSlotPicker));

        public static readonly BindableProperty SelectedTimeSlotProperty =
            BindableProperty.Create(nameof(SelectedTimeSlot), typeof(TimeSlot), typeof(OrderTimeSlotPicker));

        /// <summary>
        /// Drives both the visibility and the spinning of the indicator, with no effect on the
        /// buttons.
        /// </summary>
        public static readonly BindableProperty LoadingProperty =
            BindableProperty.Create(nameof(Loading), typeof(bool), typeof(OrderTimeSlotPicker), false);

        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(OrderTimeSlotPicker),
                propertyChanged: (bindable, oldValue, newValue) => ((OrderTimeSlotPicker)bindable).Build());

        private readonly FlexLayout _slots = new FlexLayout { Wrap = FlexWrap.Wrap };

        public IEnumerable TimeSlots
        {
            get { return (IEnumerable)GetValue(TimeSlotsProperty); }
            set { SetValue(TimeSlotsProperty, value); }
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

        public bool Loading
        {
            get { return (bool)GetValue(LoadingProperty); }
            set { SetValue(LoadingProperty, value); }
        }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public OrderTimeSlotPicker()
        {
            var indicator = new ActivityIndicator();
            indicator.SetBinding(IsVisibleProperty, new Binding(nameof(Loading), source: this));
            // Both bindings use source: this, so the indicator ignores the inherited
            // BindingContext.
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(Loading), source: this));
            Content = new StackLayout { Children = { indicator, _slots } };
        }

        private void Build()
        {
            _slots.Children.Clear();
            // SelectedDate only acts as a gate here. The buttons come entirely from TimeSlots,
            // which is expected to hold that day's slots.
            if (SelectedDate == null || TimeSlots == null)
                return;

            // The foreach casts each element, so an element that is not a TimeSlot throws
            // InvalidCastException.
            foreach (TimeSlot slot in TimeSlots)
            {
                var button = new SelectableButton { Label = slot.Time.ToString("HH:mm"), Value = slot, WidthRequest = 70, HeightRequest = 40, Margin = 2 };
                // Every button shares SelectedTimeSlot as its comparison value and
                // SeletedTimeSlotChanged as its command.
                button.SetBinding(SelectableButton.ValueToCheckProperty, new Binding(nameof(SelectedTimeSlot), source: this));
                button.SetBinding(SelectableButton.SelectionCommandProperty, new Binding(nameof(SeletedTimeSlotChanged), source: this));
                _slots.Children.Add(button);
            }
        }
    }
}

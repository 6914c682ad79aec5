/*
 * Shows a horizontal, scrollable row of buttons for the 14 days starting at BaseDate. Build
 * recreates the row whenever BaseDate changes. Each button's value is a midnight date, and it
 * binds to SelectedDate for comparison and to DateChanged as its command, so the control never
 * sets SelectedDate itself.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Controls
{
    /// <summary>
    /// A row of day buttons from BaseDate on; tapping a day runs DateChanged with that date, and
    /// the day equal to SelectedDate shows selected.
    /// </summary>
    public class OrderDatePicker : ContentView
    {
        /// <summary>
        /// The number of consecutive days shown, counting BaseDate as the first.
        /// </summary>
        private const int Days = 14;

        public static readonly BindableProperty DateChangedProperty =
            BindableProperty.Create(nameof(DateChanged), typeof(ICommand), typeof(OrderDatePicker));

        /// <summary>
        /// The default DateTime.Today is evaluated once, when the static field is initialised, and
        /// not per control.
        /// </summary>
        public static readonly BindableProperty BaseDateProperty =
            BindableProperty.Create(nameof(BaseDate), typeof(DateTime), typeof(OrderDatePicker), DateTime.Today,
                propertyChanged: (bindable, oldValue, newValue) => ((OrderDatePicker)bindable).Build());

        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(OrderDatePicker));

        private readonly StackLayout _days = new StackLayout { Orientation = StackOrientation.Horizontal };

        public ICommand DateChanged
        {
            get { return (ICommand)GetValue(DateChangedProperty); }
            set { SetValue(DateChangedProperty, value); }
        }

        public DateTime BaseDate
        {
            get { return (DateTime)GetValue(BaseDateProperty); }
            set { SetValue(BaseDateProperty, value); }
        }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public OrderDatePicker()
        {
            Content = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = _days };
            // A default BaseDate fires no propertyChanged, so the first row is built here.
            Build();
        }

        private void Build()
        {
            _days.Children.Clear();
            for (var i = 0; i < Days; i++)
            {
                // .Date drops any time of day, so with i running from 0 to 13, every button holds
                // a midnight date.
                var day = BaseDate.Date.AddDays(i);
                // The ddd day name follows the current culture.
                var button = new SelectableButton { Label = day.ToString("ddd dd.MM"), Value = day, WidthRequest = 70, HeightRequest = 40 };
                button.SetBinding(SelectableButton.ValueToCheckProperty, new Binding(nameof(SelectedDate), source: this));
                button.SetBinding(SelectableButton.SelectionCommandProperty, new Binding(nameof(DateChanged), source: this));
                _days.Children.Add(button);
            }
        }
    }
}

/*
 * Shows a count and its unit between "-" and "+" buttons in a centered row. The control only
 * displays: its labels follow Value and Unit, and its buttons run whatever commands are bound to
 * Decriment and Incriment. Changing the count is left to those commands.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Controls
{
    /// <summary>
    /// "-" and "+" buttons around the count and its unit; the buttons run Decriment and Incriment.
    /// </summary>
    public class ServiceCounterControl : ContentView
    {
        /// <summary>
        /// There is no propertyChanged callback. The value label updates through its binding, and
        /// Value is not clamped here.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(long), typeof(ServiceCounterControl), 0L);

        public static readonly BindableProperty UnitProperty =
            BindableProperty.Create(nameof(Unit), typeof(string), typeof(ServiceCounterControl));

        /// <summary>
        /// When no command is bound, pressing the button does nothing.
        /// </summary>
        public static readonly BindableProperty DecrimentProperty =
            BindableProperty.Create(nameof(Decriment), typeof(ICommand), typeof(ServiceCounterControl));

        public static readonly BindableProperty IncrimentProperty =
            BindableProperty.Create(nameof(Incriment), typeof(ICommand), typeof(ServiceCounterControl));

        public long Value
        {
            get { return (long)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public ICommand Decriment
        {
            get { return (ICommand)GetValue(DecrimentProperty); }
            set { SetValue(DecrimentProperty, value); }
        }

        public ICommand Incriment
        {
            get { return (ICommand)GetValue(IncrimentProperty); }
            set { SetValue(IncrimentProperty, value); }
        }

        public ServiceCounterControl()
        {
            var decButton = new Button { Text = "-", TextColor = ClientApp.BlueGrayColor, BackgroundColor = ClientApp.LightGrayColor, WidthRequest = 40 };
            // With source: this, the binding reads the control's own property whatever
            // BindingContext the page gives it. A page therefore binds Decriment and Incriment on
            // this control, not on its buttons.
            decButton.SetBinding(Button.CommandProperty, new Binding(nameof(Decriment), source: this));

            var incButton = new Button { Text = "+", TextColor = ClientApp.BlueGrayColor, BackgroundColor = ClientApp.LightGrayColor, WidthRequest = 40 };
            incButton.SetBinding(Button.CommandProperty, new Binding(nameof(Incriment), source: this));

            var valueLabel = new Label { TextColor = ClientApp.BlueGrayColor, VerticalTextAlignment = TextAlignment.Center };
            // The long Value reaches the text through the binding's string conversion, so 3 shows
            // as "3".
            valueLabel.SetBinding(Label.TextProperty, new Binding(nameof(Value), source: this));

            var unitLabel = new Label { TextColor = ClientApp.BlueGrayColor, VerticalTextAlignment = TextAlignment.Center };
            unitLabel.SetBinding(Label.TextProperty, new Binding(nameof(Unit), source: this));

            // Child order sets the row from left to right: minus, count, unit, plus.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { decButton, valueLabel, unitLabel, incButton }
            };
        }
    }
}

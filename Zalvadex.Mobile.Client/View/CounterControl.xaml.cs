/*
 * Counter widget built in code: a minus button, a plus button and a bordered auto-sizing label
 * between them. The bindable CounterText pushes text into a CounterControlModel used as the
 * binding context, and the label binds to that model's CounterTextValue. The buttons are only
 * created and exposed here; callers get them through the getters and wire their own handlers.
 */
using Zalvadex.Mobile.Client.ViewModel;
using Zalvadex.Mobile.Control.View;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View
{
    public partial class CounterControl : ContentView
    {
        /// <summary>
        /// Defaults to an empty string and is OneWay, so a change made here does not flow back to
        /// the bound source; every change goes through CounterTextChanged.
        /// </summary>
        public static readonly BindableProperty CounterTextProperty = BindableProperty.Create("CounterText",
            typeof (string), typeof (CounterControl), "", BindingMode.OneWay, propertyChanged: CounterTextChanged);

        /// <summary>
        /// Null or whitespace text is ignored, so the label keeps its last value. If the current
        /// BindingContext is not a CounterControlModel, including one inherited from a parent, it
        /// is replaced with a new model holding the text.
        /// </summary>
        private static void CounterTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var textValue = (string) newValue;
            if (string.IsNullOrWhiteSpace(textValue))
                return;
            var viewModel = bindable.BindingContext as CounterControlModel;
            if (viewModel == null)
                bindable.BindingContext = new CounterControlModel(textValue);
            else
                viewModel.CounterTextValue = textValue;
        }

        public string CounterText
        {
            get { return (string) GetValue(CounterTextProperty); }
            set
            {
                // Skips SetValue when the text is unchanged, so the propertyChanged callback does
                // not run for a repeated value.
                if (string.Equals(CounterText, value))
                    return;
                SetValue(CounterTextProperty, value);
                OnPropertyChanged();
            }
        }

        protected Button _decButton;
        protected Button _incButton;
        private Label _label;

        public CounterControl()
        {
            InitializeComponent();
            _decButton = new Button
            {
                Text = "-",
                TextColor = ClientApp.BlueGrayColor,
                BackgroundColor = ClientApp.LightGrayColor,
                BorderRadius = 5
            };

            _incButton = new Button
            {
                Text = "+",
                TextColor = ClientApp.BlueGrayColor,
                BackgroundColor = ClientApp.LightGrayColor,
                BorderRadius = 5
            };

            var label = new AutoSizeFontLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 20,
                TextColor = ClientApp.BlueGrayColor
            };
            // Binds against the control's BindingContext, the CounterControlModel set in
            // CounterTextChanged; until text arrives, the label binds to whatever context the
            // control already has.
            label.SetBinding(Label.TextProperty, "CounterTextValue");
            _label = label;

            // The outer light-gray view with 1-unit padding around a white inner view shows as a
            // 1-unit border around the label.
            var borderContentView = new ContentView()
            {
                BackgroundColor = ClientApp.LightGrayColor,
                Padding = new Thickness(1, 1, 1, 1)
            };

            borderContentView.Content = new ContentView()
            {
                BackgroundColor = ClientApp.WhiteColor,
                Padding = new Thickness(4, 4, 4, 4),
                Content = label
            };


            // Both buttons are squares with sides equal to the parent's height; the minus button
            // sits at the left edge and the plus button at X + Width - Height, flush with the
            // right edge.
            MainLayout.Children.Add(GetDecrementButton(),
                Constraint.RelativeToParent(parent => { return parent.X; }),
                Constraint.RelativeToParent(parent => { return parent.Y; }),
                Constraint.RelativeToParent(parent => { return parent.Height; }),
                Constraint.RelativeToParent(parent => { return parent.Height; }));

            MainLayout.Children.Add(GetIncrementButton(),
                Constraint.RelativeToParent(parent => { return parent.X + parent.Width - parent.Height; }),
                Constraint.RelativeToParent(parent => { return parent.Y; }),
                Constraint.RelativeToParent(parent => { return parent.Height; }),
                Constraint.RelativeToParent(parent => { return parent.Height; }));

            // The middle box starts 3 units inside the minus button and is 6 units wider than the
            // gap, so it overlaps each button by 3. With Width 200 and Height 40: the buttons span
            // 0–40 and 160–200, and the box starts at 37 with width 200 - 80 + 6 = 126, ending at
            // 163. The width stays non-negative only while Width is at least 2*Height - 6.
            MainLayout.Children.Add(borderContentView,
                Constraint.RelativeToParent(parent => { return parent.X + parent.Height - 3; }),
                Constraint.RelativeToParent(parent => { return parent.Y; }),
                Constraint.RelativeToParent(parent => { return parent.Width - 2*parent.Height + 6; }),
                Constraint.RelativeToParent(parent => { return parent.Height; }));
        }

        /// <summary>
        /// Exposes the button so a caller can attach Clicked or a command; nothing in this class
        /// handles taps.
        /// </summary>
        public Button GetIncrementButton()
        {
            return _incButton;
        }

        public Button GetDecrementButton()
        {
            return _decButton;
        }

        /// <summary>
        /// The Android renderer passes true before API 21 (Lollipop); the fix aligns the text to the
        /// top of the box.
        /// </summary>
        public void SetLabelFix(bool fix)
        {
            // false restores the centred alignment set in the constructor.
            _label.VerticalTextAlignment = fix ? TextAlignment.Start : TextAlignment.Center;
        }
    }
}

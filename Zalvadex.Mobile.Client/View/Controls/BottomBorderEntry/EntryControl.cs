/*
 * Builds a caption label, a borderless entry and a 1-unit bottom line. Value, MaxLength and
 * Keyboard are bound straight onto the entry. IsRequired, IsValid, Description and Mode share the
 * Changed callback, which calls Update to recompute the caption text, the entry state and the
 * border colour together.
 */
using Xamarin.Forms;
using Zalvadex.Mobile.Control.View;

namespace Zalvadex.Mobile.Client.View.Controls.BottomBorderEntry
{
    /// <summary>
    /// A captioned entry with a bottom border that turns red while IsValid is false. Lock disables
    /// the entry, Read makes it read-only.
    /// </summary>
    public class EntryControl : ContentView
    {
        /// <summary>
        /// The callback is shared, so changing any one of these four properties refreshes all three
        /// child views.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty =
            BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(EntryControl), false, propertyChanged: Changed);

        /// <summary>
        /// Value has no callback. It reaches the entry only through the two-way binding in the
        /// constructor, and typing writes back to it the same way.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(string), typeof(EntryControl), null, BindingMode.TwoWay);

        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(EntryControl), true, propertyChanged: Changed);

        /// <summary>
        /// The default of int.MaxValue means no length limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(EntryControl), int.MaxValue);

        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(EntryControl), Keyboard.Default);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(EntryControl), null, propertyChanged: Changed);

        public static readonly BindableProperty ModeProperty =
            BindableProperty.Create(nameof(Mode), typeof(EntryMode), typeof(EntryControl), EntryMode.Edit, propertyChanged: Changed);

        private readonly Label _description = new Label { FontSize = 12, TextColor = ClientApp.BlueGrayColor };
        private readonly NoBorderEntry _entry = new NoBorderEntry();
        private readonly BoxView _border = new BoxView { HeightRequest = 1 };

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public EntryMode Mode
        {
            get { return (EntryMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public EntryControl()
        {
            // The bindings use source: this, so they follow the control's own properties whatever
            // BindingContext it inherits.
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Value), BindingMode.TwoWay, source: this));
            _entry.SetBinding(Entry.MaxLengthProperty, new Binding(nameof(MaxLength), source: this));
            _entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(Keyboard), source: this));
            Content = new StackLayout { Spacing = 0, Children = { _description, _entry, _border } };
            // Default values do not fire propertyChanged, so Update runs here to apply the initial
            // caption, the enabled state and the BlueGray border.
            Update();
        }

        private static void Changed(BindableObject bindable, object oldValue, object newValue)
        {
            ((EntryControl)bindable).Update();
        }

        private void Update()
        {
            // For Description "Phone" with IsRequired true, the caption is "Phone *". With a null
            // Description it is " *".
            _description.Text = IsRequired ? Description + " *" : Description;
            // In Edit mode the entry is enabled and editable. In Lock mode it is disabled. In Read
            // mode it stays enabled but is read-only.
            _entry.IsEnabled = Mode != EntryMode.Lock;
            _entry.IsReadOnly = Mode == EntryMode.Read;
            _border.Color = IsValid ? ClientApp.BlueGrayColor : Color.Red;
        }
    }
}

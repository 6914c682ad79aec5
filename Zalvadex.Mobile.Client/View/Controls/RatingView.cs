/*
 * Declares a rating control as a Xamarin.Forms view with bindable properties for how many items it
 * shows, their size and spacing, a numeric rating value, a precision mode, a shared-by-default
 * colour settings object and a read-only flag. All of this state lives in the BindableObject
 * property store. The only layout logic here is OnMeasure, which turns unbounded constraints and
 * stacking or scrolling parents into a concrete size request. Setting ItemSize also sets
 * HeightRequest, and OnMeasure reads HeightRequest when the parent stacks vertically.
 */
using Zalvadex.Mobile.Client.Helpers;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Controls
{
    public class RatingView : Xamarin.Forms.View
    {
        /// <summary>
        /// Default is 50. The change callback copies the new size into HeightRequest, so setting
        /// ItemSize to 32 makes the control ask for 32 units of height inside a vertical
        /// StackLayout or ScrollView. The default itself never triggers the callback, so
        /// HeightRequest keeps its unset value until ItemSize is assigned.
        /// </summary>
        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create<RatingView, object>(view => view.ItemSize, 50,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = (RatingView) bindable;
                    control.HeightRequest = control.ItemSize;
                });

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create<RatingView, int>(view => view.ItemSpacing, 10);

        public static readonly BindableProperty ItemCountProperty =
            BindableProperty.Create<RatingView, int>(view => view.ItemCount, 5);

        /// <summary>
        /// Binds two-way by default, so a change made through the control is written back to the
        /// bound source without an explicit Mode.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create<RatingView, double>(view => view.Value, 0.0, BindingMode.TwoWay);

        public static readonly BindableProperty PrecisionProperty =
            BindableProperty.Create<RatingView, Precision>(view => view.Precision, Precision.Exact);

        /// <summary>
        /// The default instance is created once, when the property is registered. Every RatingView
        /// that never sets RatingSettings therefore shares that one object, and changing its
        /// colours affects all of them.
        /// </summary>
        public static readonly BindableProperty RatingSettingsProperty =
            BindableProperty.Create<RatingView, RatingViewSettings>(view => view.RatingSettings,
                new RatingViewSettings());

        public static readonly BindableProperty ReadOnlyProperty =
            BindableProperty.Create<RatingView, bool>(view => view.ReadOnly, false);

        /// <summary>
        /// Fallback size used by OnMeasure when a constraint is unbounded, or when no size was
        /// requested along the axis a parent stacks on.
        /// </summary>
        private double MinHeight = 50;
        private double MinWidth = 100;

        /// <summary>
        /// Every public property below follows one pattern: return early when the value is
        /// unchanged, otherwise store it and call OnPropertyChanged() with no argument, which takes
        /// the calling property's name.
        /// </summary>
        public int ItemCount
        {
            get { return (int) GetValue(ItemCountProperty); }
            set
            {
                if (ItemCount == value)
                    return;

                SetValue(ItemCountProperty, value);
                OnPropertyChanged();
            }
        }

        public int ItemSize
        {
            get { return (int) GetValue(ItemSizeProperty); }
            set
            {
                if (ItemSize == value)
                    return;

                SetValue(ItemSizeProperty, value);
                OnPropertyChanged();
            }
        }

        public int ItemSpacing
        {
            get { return (int) GetValue(ItemSpacingProperty); }
            set
            {
                if (ItemSpacing == value)
                    return;

                SetValue(ItemSpacingProperty, value);
                OnPropertyChanged();
            }
        }

        public Precision Precision
        {
            get { return (Precision) GetValue(PrecisionProperty); }
            set
            {
                if (Precision == value)
                    return;

                SetValue(PrecisionProperty, value);
                OnPropertyChanged();
            }
        }

        public RatingViewSettings RatingSettings
        {
            get { return (RatingViewSettings) GetValue(RatingSettingsProperty); }
            set
            {
                // Static object.Equals is used here, so a null on either side is handled without
                // throwing.
                if (Equals(RatingSettings, value))
                    return;

                SetValue(RatingSettingsProperty, value);
                OnPropertyChanged();
            }
        }

        public double Value
        {
            get { return (double) GetValue(ValueProperty); }
            set
            {
                // Doubles are compared exactly, so 3.5 and 3.5000001 count as a change and are
                // stored.
                if (Value == value)
                    return;

                SetValue(ValueProperty, value);
                OnPropertyChanged();
            }
        }

        public bool ReadOnly
        {
            get { return (bool) GetValue(ReadOnlyProperty); }
            set
            {
                if (ReadOnly == value)
                    return;

                SetValue(ReadOnlyProperty, value);
                OnPropertyChanged();
            }
        }

        public event ValueEventHandler ValueChanged;

        public delegate void ValueEventHandler(object sender, ValueEventArgs e);

        /// <summary>
        /// Checks run in a fixed order: unbounded constraints first, then a StackLayout parent,
        /// then a ScrollView parent, and otherwise the constraints are returned as they are.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            // A NaN or infinite constraint on either axis returns the fixed 100x50 size before the
            // parent is looked at.
            if (double.IsNaN(widthConstraint)
                || double.IsNaN(heightConstraint)
                || double.IsInfinity(widthConstraint)
                || double.IsInfinity(heightConstraint))
                return new SizeRequest(new Size(MinWidth, MinHeight));

            if (Parent is StackLayout)
            {
                // In a horizontal stack, width is the stacked axis, so it comes from WidthRequest
                // or MinWidth, and height follows the constraint.
                if ((Parent as StackLayout).Orientation == StackOrientation.Horizontal)
                {
                    if (WidthRequest >= 0)
                        return new SizeRequest(new Size(WidthRequest, heightConstraint));
                    return new SizeRequest(new Size(MinWidth, heightConstraint));
                }

                // In a vertical stack, a width constraint of 320 with HeightRequest unset
                // (negative) gives 320x50. After ItemSize is set to 32 it gives 320x32.
                if (HeightRequest >= 0)
                    return new SizeRequest(new Size(widthConstraint, HeightRequest));
                return new SizeRequest(new Size(widthConstraint, MinHeight));
            }

            if (Parent is ScrollView)
            {
                // A ScrollView parent is treated the same way as a StackLayout, with its scroll
                // orientation taking the place of the stack orientation.
                if ((Parent as ScrollView).Orientation == ScrollOrientation.Horizontal)
                {
                    if (WidthRequest >= 0)
                        return new SizeRequest(new Size(WidthRequest, heightConstraint));
                    return new SizeRequest(new Size(MinWidth, heightConstraint));
                }

                if (HeightRequest >= 0)
                    return new SizeRequest(new Size(widthConstraint, HeightRequest));
                return new SizeRequest(new Size(widthConstraint, MinHeight));
            }

            // Any other parent, or none, gets exactly the space it offers.
            return new SizeRequest(new Size(widthConstraint, heightConstraint));
        }

        private void RaiseValueChanging(ValueEventArgs args)
        {
            if (ValueChanged != null)
                ValueChanged(this, args);
        }
    }
}

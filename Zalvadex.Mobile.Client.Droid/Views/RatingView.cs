/*
 * Draws a horizontal row of RatingViewItem children. A property setter that affects layout or
 * colours calls BuildItems, which recreates the children and then calls UpdateItems. Setting Value
 * first rounds it by Precision and then only refreshes the fill of the existing items. Each item's
 * fill width comes from how much of the value falls on its index, so a value of 3.5 fills three
 * items fully and half of the fourth.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Zalvadex.Mobile.Client.Droid.Views
{
    /// <summary>
    /// A row of RatingViewItem stars. The value fills whole stars and the last one in part (rounded
    /// by Precision); a changed value raises ValueChanged.
    /// </summary>
    public class RatingView : LinearLayout
    {
        /// <summary>
        /// Holds the already-rounded value. The defaults are 5 items, 50 px each, with 10 px
        /// between them.
        /// </summary>
        double value;
        int itemCount = 5;
        int itemSize = 50;
        int itemSpacing = 10;
        RatingViewSettings ratingViewSettings = new RatingViewSettings();

        public RatingView(Context context) : base(context)
        {
            Orientation = Orientation.Horizontal;
            BuildItems();
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public Precision Precision { get; set; } = Precision.Exact;

        public bool ReadOnly { get; set; }

        public RatingViewSettings RatingViewSettings
        {
            get { return ratingViewSettings; }
            set { ratingViewSettings = value; BuildItems(); }
        }

        public int ItemCount
        {
            get { return itemCount; }
            set { itemCount = value; BuildItems(); }
        }

        /// <summary>In pixels.</summary>
        public int ItemSize
        {
            get { return itemSize; }
            set { itemSize = value; BuildItems(); }
        }

        /// <summary>In pixels.</summary>
        public int ItemSpacing
        {
            get { return itemSpacing; }
            set { itemSpacing = value; BuildItems(); }
        }

        public double Value
        {
            get { return value; }
            set
            {
                // Math.Round rounds halves to even by default. Under Standard, 3.4 becomes 3 and
                // 2.5 becomes 2. Under Half, 3.3 becomes Round(6.6)/2 = 3.5, and 3.25 becomes
                // Round(6.5)/2 = 3.
                var rounded = Precision == Precision.Standard ? Math.Round(value) : Precision == Precision.Half ? Math.Round(value * 2) / 2 : value;
                // If the rounded value is unchanged, the redraw and ValueChanged are both skipped,
                // so setting the same value twice raises the event at most once.
                if (rounded == this.value)
                    return;
                this.value = rounded;
                UpdateItems();
                ValueChanged?.Invoke(this, new ValueChangedEventArgs { Value = rounded });
            }
        }

        void BuildItems()
        {
            RemoveAllViews();
            for (int i = 0; i < itemCount; i++)
            {
                var item = new RatingViewItem(Context, this) { Width1 = itemSize, Height1 = itemSize };
                // Every item, including the last one, gets the right margin.
                item.LayoutParameters = new ViewGroup.MarginLayoutParams(itemSize, itemSize) { RightMargin = itemSpacing };
                AddView(item);
            }
            // New items start unfilled, so the current value has to be applied again after a
            // rebuild.
            UpdateItems();
        }

        void UpdateItems()
        {
            for (int i = 0; i < ChildCount; i++)
            {
                var item = (RatingViewItem)GetChildAt(i);
                // The fraction for this item is clamped to 0..1. For value 3.5 with 50 px items,
                // index 3 gets 0.5, so RightRect is 25 and index 4 gets 0. A value above ItemCount
                // fills every item.
                var part = Math.Max(0, Math.Min(1, value - i));
                item.isRated = part > 0;
                item.RightRect = (int)(itemSize * part);
                item.BottomRect = itemSize;
                item.FillColor = ratingViewSettings.RatedFill;
                item.UnRatedFillColor = ratingViewSettings.UnRatedFill;
                // The stroke colour and width follow rated or unrated. The fill colours are handed
                // over in both cases.
                item.StrokeColor = item.isRated ? ratingViewSettings.RatedStroke : ratingViewSettings.UnRatedStroke;
                item.StrokeWidth = item.isRated ? ratingViewSettings.RatedStrokeWidth : ratingViewSettings.UnRatedStrokeWidth;
            }
        }
    }
}

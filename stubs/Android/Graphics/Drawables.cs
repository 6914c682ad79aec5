// Stands in for Android.Graphics.Drawables and the support library's DrawerArrowDrawable: drawables
// keep what is set on them.
using System.Collections.Generic;

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public int ResourceId { get; internal set; }
        public Color? ColorFilter { get; private set; }

        /// <summary>
        /// The mode is dropped and only the colour is kept, whereas Android applies the filter to
        /// the drawing.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class StateListDrawable : Drawable
    {
        public readonly List<(int[] States, Drawable Drawable)> States = new List<(int[], Drawable)>();

        public void AddState(int[] stateSet, Drawable drawable) => States.Add((stateSet, drawable));
    }

    public class GradientDrawable : Drawable
    {
        public int Color { get; private set; }
        public float CornerRadius { get; private set; }

        public void SetColor(int argb) => Color = argb;
        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }
}

namespace Android.Support.V7.Graphics.Drawable
{
    public class DrawerArrowDrawable : Android.Graphics.Drawables.Drawable
    {
        public DrawerArrowDrawable(Android.Content.Context context)
        {
        }
    }
}

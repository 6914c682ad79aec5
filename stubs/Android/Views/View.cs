// Stands in for Android.Views (View, ViewGroup) and Android.Widget (the widgets the renderers use)
// and the support libraries' Toolbar and ContextCompat: views keep the values set on them, lay out
// their children on Layout and draw them on Draw (drawing itself does nothing).
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;

namespace Android.Views
{
    public enum LayerType
    {
        None,
        Hardware = 2
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The attribute set and style are ignored here, whereas Android reads the view's XML
        /// attributes from them.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public Context Context { get; }
        /// <summary>
        /// A new view's id is 0 here, while on Android a view starts with NO_ID (-1).
        /// </summary>
        public int Id { get; set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public Drawable Background { get; set; }
        public LayerType LayerType { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
        }

        public void SetBackground(Drawable background) => Background = background;

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        /// <summary>
        /// The paint is ignored here, while Android uses it when it composites the layer.
        /// </summary>
        public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;

        public void Layout(int l, int t, int r, int b)
        {
            bool changed = Width != r - l || Height != b - t;
            Width = r - l;
            Height = b - t;
            // OnLayout runs on every call here, whereas Android runs it only when the bounds
            // changed or a layout was requested.
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            // No background is painted before OnDraw, unlike Android's View.draw, which paints it
            // first.
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        public virtual T FindViewById<T>(int id) where T : View => Id == id ? this as T : null;
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => children[index];

        /// <summary>
        /// The child's LayoutParameters are left as they are, even null, whereas Android gives a
        /// child without them the group's default parameters.
        /// </summary>
        public virtual void AddView(View child) => children.Add(child);

        public void RemoveView(View child) => children.Remove(child);

        public void RemoveAllViews() => children.Clear();

        /// <summary>Children fill the group unless their layout parameters give a size.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            foreach (var child in children)
                child.Layout(0, 0, child.LayoutParameters?.Width > 0 ? child.LayoutParameters.Width : r - l,
                    child.LayoutParameters?.Height > 0 ? child.LayoutParameters.Height : b - t);
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (var child in children)
                child.Draw(canvas);
        }

        public override T FindViewById<T>(int id)
        {
            var found = base.FindViewById<T>(id);
            for (int i = 0; found == null && i < children.Count; i++)
                found = children[i].FindViewById<T>(id);
            return found;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int RightMargin { get; set; }
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum Orientation
    {
        Horizontal
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public float TextSize { get; set; } = 14;
        public PaintFlags PaintFlags { get; set; } = PaintFlags.AntiAlias;
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public ColorStateList TextColors { get; private set; }

        public void SetTextColor(ColorStateList colors) => TextColors = colors;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }
        public ScaleType ImageScaleType { get; private set; }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        public void SetScaleType(ScaleType scaleType) => ImageScaleType = scaleType;

        public class ScaleType : Java.Lang.Object
        {
            public static readonly ScaleType FitXy = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V7.AppCompat
{
    /// <summary>The support library's resource ids that the app's Resource class takes over.</summary>
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int action_bar = 0x7f0a0030;
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
    }
}

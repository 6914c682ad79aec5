// Stands in for Xamarin.Forms.Platform.Android (+ .AppCompat): the renderer base classes (a renderer
// is a native view group that follows its Forms element: SetElement raises OnElementChanged, property
// changes reach OnElementPropertyChanged, the native control is its child), the stock renderers the
// app derives from, each with its plain native control, Platform's renderer
// lookup through the ExportRenderer registrations, and the ToAndroid/ToPixels extensions.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Internals;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        /// <summary>The renderer registered (ExportRenderer) for the element's type or a base type, with the element set; null when none is.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            // When nothing is registered, this stub gives null, whereas Xamarin.Forms falls back
            // to a default renderer.
            var type = Registrar.Registered.GetHandlerType(element.GetType());
            if (type == null) return null;
            var renderer = (IVisualElementRenderer)Activator.CreateInstance(type);
            renderer.SetElement(element);
            return renderer;
        }
    }

    public class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        public VisualElementRenderer() : base(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;
        global::Android.Views.View IVisualElementRenderer.View => this;
        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null) element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            AddView(control);
        }
    }

    /// <summary>
    /// This renderer, like EntryRenderer and ButtonRenderer below, only creates its native control.
    /// Unlike the Xamarin.Forms renderers, it never copies the element's text, colours or font to
    /// that control, and it never follows later changes.
    /// </summary>
    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new TextView(Context));
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new EditText(Context));
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new global::Android.Widget.Button(Context));
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color color) => color.IsDefault ? AColor.Transparent
            : new AColor((int)(255 * color.R), (int)(255 * color.G), (int)(255 * color.B), (int)(255 * color.A));
    }

    public static class ContextExtensions
    {
        public static float ToPixels(this Context context, double dp) => (float)(dp * context.Resources.DisplayMetrics.Density);
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;
        bool started, paused;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.SetCurrentApplication(application);
        }

        protected internal override void OnStart()
        {
            base.OnStart();
            if (!started) application?.SendStart();
            started = true;
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            if (paused) application?.SendResume();
            paused = false;
        }

        protected internal override void OnPause()
        {
            base.OnPause();
            paused = true;
            application?.SendSleep();
        }

        public override void OnBackPressed()
        {
            if (application?.MainPage?.SendBackButtonPressed() != true) base.OnBackPressed();
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    using global::Android.Support.V7.Widget;
    using global::Android.Support.V7.Graphics.Drawable;

    /// <summary>
    /// The body is empty, so no background, corner radius or shadow is drawn, as Xamarin.Forms'
    /// FrameRenderer would draw them.
    /// </summary>
    public class FrameRenderer : VisualElementRenderer<Frame>
    {
    }

    /// <summary>
    /// A navigation page with its toolbar (id action_bar), whose navigation button gets a new
    /// DrawerArrowDrawable when the element is set and on each push and pop.
    /// </summary>
    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        readonly global::Android.Widget.ImageButton navigationButton;

        /// <summary>
        /// Only the toolbar is built. Unlike Xamarin.Forms, the pages on the navigation stack never
        /// get renderers added under this view.
        /// </summary>
        public NavigationPageRenderer()
        {
            var toolbar = new Toolbar(Context) { Id = global::Android.Support.V7.AppCompat.Resource.Id.action_bar };
            toolbar.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)Context.ToPixels(56));
            navigationButton = new global::Android.Widget.ImageButton(Context) { LayoutParameters = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) };
            toolbar.AddView(navigationButton);
            AddView(toolbar);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                e.OldElement.Pushed -= UpdateToolbar;
                e.OldElement.Popped -= UpdateToolbar;
                e.OldElement.PoppedToRoot -= UpdateToolbar;
            }
            if (e.NewElement != null)
            {
                e.NewElement.Pushed += UpdateToolbar;
                e.NewElement.Popped += UpdateToolbar;
                e.NewElement.PoppedToRoot += UpdateToolbar;
            }
            UpdateToolbar(this, EventArgs.Empty);
        }

        void UpdateToolbar(object sender, EventArgs e) => navigationButton.SetImageDrawable(new DrawerArrowDrawable(Context));
    }
}

/*
 * Renders the Forms RatingView as a native Views.RatingView. When an element is attached, every
 * public property is copied to the native view through RatingViewMapping, and each later property
 * change is passed through the same mapping. Native value changes flow back the other way: the
 * handler fills a ValueEventArgs by reflection, which also writes the new value into the Forms
 * view, and then invokes the view's non-public RaiseValueChanging. The two view fields are set in
 * OnElementChanged and read by the other handlers. Static helpers for reflection and HSV-to-RGB
 * conversion sit alongside.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Graphics;
using Zalvadex.Mobile.Client.Droid.Mappings;
using Zalvadex.Mobile.Client.View.Controls;
using Zalvadex.Mobile.Client.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RatingView), typeof(Zalvadex.Mobile.Client.Droid.Renderer.RatingViewRenderer))]
namespace Zalvadex.Mobile.Client.Droid.Renderer
{
    public class RatingViewRenderer : ViewRenderer<RatingView, Views.RatingView>
    {
        /// <summary>
        /// Set in OnElementChanged and null until an element is attached; every handler below
        /// dereferences it.
        /// </summary>
        private RatingView formsRatingView;
        private Views.RatingView nativeRatingView;
        /// <summary>
        /// Used only for the initial property copy in OnElementChanged; OnElementPropertyChanged
        /// builds its own instance.
        /// </summary>
        private RatingViewMapping ratingMapping = new RatingViewMapping();

        #region Methods

        /// <summary>
        /// get the names of all properties of the type using reflection
        /// </summary>
        public static List<string> GetPropertyNames(Type type, object obj)
        {
            // Type.GetProperties without flags returns public instance and static properties,
            // including inherited ones, so the mapping receives names from base classes too.
            var propertiesColl = type.GetProperties();
            List<string> propNames = new List<string>();
            foreach (var item in propertiesColl)
            {
                propNames.Add(item.Name);
            }
            return propNames;
        }


        /// <summary>
        /// get android supported rgb color value from the hue,saturation and luminosity values
        /// </summary>
        public static Android.Graphics.Color GetRGB(float hue, float saturation, float luminosity)
        {
            // The math is the HSV-to-RGB conversion, with luminosity used as the brightness value.
            // Inputs are expected in the range 0 to 1.
            int r = 0, g = 0, b = 0;

            if (saturation != 0)
            {
                // Only the fractional part of hue is used, so hue wraps around and h lies in [0,
                // 6). The integer part of h picks a sector and f is the position within it. For
                // example, hue 0.5 gives h 3.0 and f 0. With saturation 1 and luminosity 1, sector
                // 3 then yields r 0, g 255 and b 255, which is cyan.
                float h = ((((hue - (float)Math.Floor(hue))) * 6.0f));
                float f = (h - (float)Math.Floor(h));
                float p = luminosity * (1.0f - saturation);
                float q = luminosity * (1.0f - saturation * f);
                float t = luminosity * (1.0f - (saturation * (1.0f - f)));
                switch ((int)h)
                {
                    case 0:
                        // Adding 0.5 before the int cast rounds to the nearest channel value
                        // instead of truncating.
                        r = (int)(luminosity * 255.0f + 0.5f);
                        g = (int)(t * 255.0f + 0.5f);
                        b = (int)(p * 255.0f + 0.5f);
                        break;
                    case 1:
                        r = (int)(q * 255.0f + 0.5f);
                        g = (int)(luminosity * 255.0f + 0.5f);
                        b = (int)(p * 255.0f + 0.5f);
                        break;
                    case 2:
                        r = (int)(p * 255.0f + 0.5f);
                        g = (int)(luminosity * 255.0f + 0.5f);
                        b = (int)(t * 255.0f + 0.5f);
                        break;
                    case 3:
                        r = (int)(p * 255.0f + 0.5f);
                        g = (int)(q * 255.0f + 0.5f);
                        b = (int)(luminosity * 255.0f + 0.5f);
                        break;
                    case 4:
                        r = (int)(t * 255.0f + 0.5f);
                        g = (int)(p * 255.0f + 0.5f);
                        b = (int)(luminosity * 255.0f + 0.5f);
                        break;
                    case 5:
                        r = (int)(luminosity * 255.0f + 0.5f);
                        g = (int)(p * 255.0f + 0.5f);
                        b = (int)(q * 255.0f + 0.5f);
                        break;
                }
            }
            else
            {
                // Zero saturation gives a gray whose three channels all equal the scaled
                // luminosity.
                r = g = b = (int)(luminosity * 255.0f + 0.5f);
            }
            return (new Android.Graphics.Color(r, g, b));
        }

        /// <summary>
        /// Event for value changing in native rating view
        /// </summary>
        private void nativeRating_ValueChanging(object sender, Views.ValueChangedEventArgs e)
        {
            // The values are compared as strings, so a native change that already matches the
            // Forms value raises nothing.
            if (!(e.Value.ToString().Equals(formsRatingView.Value.ToString())))
            {
                ValueEventArgs args = new ValueEventArgs();
                // Besides filling args.Value, SetInternalProperty writes the same value into
                // formsRatingView.Value.
                SetInternalProperty(typeof(ValueEventArgs), args, "Value", e.Value, formsRatingView);
                SetInternalProperty(typeof(ValueEventArgs), args, "Rating", formsRatingView, formsRatingView);
                // Any exception from the invoked method is returned by TriggerInternalMethod
                // rather than thrown, and the result is ignored here.
                TriggerInternalMethod(typeof(RatingView), formsRatingView, "RaiseValueChanging", args);
            }
        }

        /// <summary>
        /// OnElementChanged - Called when the Control of the element has changed.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<RatingView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                formsRatingView = e.NewElement;
                nativeRatingView = new Views.RatingView(Forms.Context);
                List<string> propertyNamesColl = GetPropertyNames(typeof(RatingView), formsRatingView);
                // The handler is attached before the properties are copied, and SetNativeControl
                // runs only after the native view has been configured.
                nativeRatingView.ValueChanged += nativeRating_ValueChanging;
                foreach (var item in propertyNamesColl)
                {
                    // Sends every property name through the mapping so the native view starts with
                    // the full Forms state.
                    ratingMapping.OnRatingPropertiesChanged(item, formsRatingView, nativeRatingView);
                }
                SetNativeControl(nativeRatingView);
                propertyNamesColl.Clear();
            }
        }
	
	    
        /// <summary>
        /// OnElementPropertyChanged - Set properties to the native control which are non-bindable.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (sender is RatingView)
            {
                // Reads the field views rather than sender, so updates always go to the currently
                // attached pair.
                RatingViewMapping renderMapping = new RatingViewMapping();
                renderMapping.OnRatingPropertiesChanged(e.PropertyName, formsRatingView, nativeRatingView);
            }

        }

        /// <summary>
        /// Event to update size of the control 
        /// </summary>
        private void rating_SizeChanged(object sender, EventArgs e)
        {
            // Takes the smaller side of the Forms view and requests it for both dimensions,
            // keeping the control square. For example, 120 x 80 becomes 80 x 80.
            var smallestSideSize = (sender as RatingView).Width < (sender as RatingView).Height ? (sender as RatingView).Width : (sender as RatingView).Height;
            formsRatingView.HeightRequest = smallestSideSize;
            formsRatingView.WidthRequest = smallestSideSize;
        }

        /// <summary>
        /// Use reflection for setting property values 
        /// </summary>
        public static void SetInternalProperty(Type type, object obj, string propertyName, object value, RatingView formsRatingView)
        {
            // Only public properties are found; an unknown name makes the call do nothing.
            var prop = type.GetProperty(propertyName);
            if (prop != null)
            {
                prop.SetValue(obj, value);
                if (prop.Name.Equals("Value"))
                {
                    formsRatingView.Value = Convert.ToDouble(value);
                }
            }
        }

        /// <summary>
        /// Use of reflection to trigger private methods
        /// </summary>
        public static object TriggerInternalMethod(Type type, object obj, string methodName, params object[] args)
        {
            try
            {
                // Only non-public instance methods match, so a public or static method of that
                // name gives null.
                var methodInfo = type.GetMethod(methodName,
                    BindingFlags.NonPublic | BindingFlags.Instance);
                return methodInfo != null ? methodInfo.Invoke(obj, args) : null;
            }
            catch (Exception ex)
            {
                // Failures are returned as the Exception object, so a caller must check the
                // result's type to tell failure from success.
                return ex;
            }
        }
        #endregion
    }
}

/*
 * Gives a ButtonClickColor a pressed look on Android. When the element attaches, the native button
 * gets a background that shows TapColor while pressed and BackgroundColor otherwise, and its text
 * turns white while pressed and shows TextColor otherwise.
 */
using System;
using Zalvadex.Mobile.Client.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Content.Res;

[assembly: ExportRenderer(typeof(ButtonClickColor), typeof(Zalvadex.Mobile.Client.Droid.Renderer.ButtonClickColorRenderer))]
namespace Zalvadex.Mobile.Client.Droid.Renderer
{
	public class ButtonClickColorRenderer : ButtonRenderer
    {
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
		{
			base.OnElementChanged(e);

            var button = Control;
            var newButton = Element as ButtonClickColor;

            // State sets are matched in order, so the pressed set must come first; the empty set
            // matches any state and acts as the fallback. Colours pair with states by index.
            int[][] buttonState = new int[][]
            {
                new [] { Android.Resource.Attribute.StatePressed },
                new int[] {}
            };

            int[] buttonColor = new[]
            {
                Color.White.ToAndroid().ToArgb(),
                newButton.TextColor.ToAndroid().ToArgb()
            };

            var buttonStateDrawable = new StateListDrawable();
            buttonStateDrawable.AddState(new[] { Android.Resource.Attribute.StatePressed }, new ColorDrawable(newButton.TapColor.ToAndroid()));
            buttonStateDrawable.AddState(new int[0], new ColorDrawable(newButton.BackgroundColor.ToAndroid()));
            button.SetBackground(buttonStateDrawable);
            button.SetTextColor(new Android.Content.Res.ColorStateList(buttonState, buttonColor));
		}
	}
}

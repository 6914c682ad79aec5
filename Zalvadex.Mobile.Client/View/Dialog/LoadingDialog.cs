/*
 * A popup page with a running spinner above a centered white message, over a translucent dark
 * backdrop. The message is fixed at construction.
 */
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Dialog
{
    /// <summary>
    /// A spinner with a message, shown while NavigationService runs a task.
    /// </summary>
    public class LoadingDialog : BasePopupPage
    {
        public LoadingDialog(string message)
        {
            // An eight-digit hex code puts alpha first, so the backdrop is dimmed rather than
            // opaque.
            BackgroundColor = Color.FromHex("#80000000");
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator { IsRunning = true, Color = Color.White },
                    new Label { Text = message, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center }
                }
            };
        }
    }
}

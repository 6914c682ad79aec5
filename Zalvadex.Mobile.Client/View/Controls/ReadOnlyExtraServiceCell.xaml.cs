/*
 * Code-behind for a ContentView whose whole layout is built from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReadOnlyExtraServiceCell : ContentView
	{
		public ReadOnlyExtraServiceCell ()
		{
			InitializeComponent ();
		}
	}
}

/*
 * Code-behind for a StackLayout whose contents are defined in XAML that is compiled at build time.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Controls
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class OrderAddress : StackLayout
	{
		public OrderAddress()
		{
			// Builds the XAML-defined child views, so named elements are usable only after this
			// call.
			InitializeComponent();
		}
	}
}

/*
 * Builds a content page for a view model by reflection, passing the view model and two commands
 * that run its OnAppearing and OnDisappearing.
 */
using System.Threading.Tasks;
using Zalvadex.Mobile.Client.ViewModel;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.Extensions
{
	public static class ViewModelExtensions
	{
		public static async Task<ContentPage> PreparePage<TViewModel>(this TViewModel vm, System.Type pageType)
			where TViewModel: BasePageViewModel
		{
			// The page type needs a public constructor taking (view model, Command, Command), or
			// Activator throws. The work runs synchronously.
			return await Task.FromResult((ContentPage) System.Activator.CreateInstance(pageType,
				vm, new Command(async () => await vm.OnAppearing()),
				new Command(async () => { await vm.OnDisappearing(); })));
		}
	}
}

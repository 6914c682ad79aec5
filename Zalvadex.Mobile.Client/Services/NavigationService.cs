/*
 * Navigates within an app whose main page is expected to be a master-detail page with a navigation
 * page as its detail. It pushes, pops and replaces pages there, swaps the detail page, and shows
 * Rg popups such as loading and connection-error dialogs. Pages come from view models through
 * PreparePage. Init subscribes to the GoBack and ShowMenu messages.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Zalvadex.Mobile.Client.Extensions;
using Zalvadex.Mobile.Client.Messages;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Client.View.Dialog;
using Zalvadex.Mobile.Client.ViewModel;
using Zalvadex.Mobile.Client.ViewModel.Dialog;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace Zalvadex.Mobile.Client.Services
{
	public sealed class NavigationService
	{
		#region Navigation Events

		public event EventHandler<NavigationEventArgs> Popped
		{
			add
			{
				// Handlers attach to the navigation page present at subscription time. Once
				// ChangeMainPageTo replaces the detail, they stay on the old page, and remove must
				// run while the same page is current.
				if (NavigationPage != null) NavigationPage.Popped += value;
			}
			remove
			{
				if (NavigationPage != null) NavigationPage.Popped -= value;
			}
		}

		public event EventHandler<NavigationEventArgs> PoppedToRoot
		{
			add
			{
				if (NavigationPage != null) NavigationPage.PoppedToRoot += value;
			}
			remove
			{
				if (NavigationPage != null) NavigationPage.PoppedToRoot -= value;
			}
		}

		public event EventHandler<NavigationEventArgs> Pushed
		{
			add
			{
				if (NavigationPage != null) NavigationPage.Pushed += value;
			}
			remove
			{
				if (NavigationPage != null) NavigationPage.Pushed -= value;
			}
		}

		#endregion Navigation Events

		#region Navigation Helpers

		private NavigationPage NavigationPage
		{
			get
			{
				// Null unless the main page is master-detail with a NavigationPage as its detail.
				if (MainPage is MasterDetailPage && ((MasterDetailPage)MainPage).Detail is NavigationPage)
					return (NavigationPage)((MasterDetailPage)MainPage).Detail;

				return null;
			}
		}

		/// <summary>
		/// Null when the main page isn't master-detail, so members that call Navigation directly
		/// throw NullReferenceException then.
		/// </summary>
		private INavigation Navigation =>
			MainPage is MasterDetailPage
				? ((MasterDetailPage)MainPage).Detail.Navigation
				: null;

		private Page MainPage
		{
			get { return Application.Current.MainPage; }
			set { Application.Current.MainPage = value; }
		}

		/// <summary>
		/// Возвращает текущую содержательную страницу, которая в данный момент активна
		/// </summary>
		public Page CurrentPage =>
			Navigation?.NavigationStack?.Last();

		#endregion Navigation Helpers

		public async Task SwitchTo<TPage>()
			where TPage: BaseContentPage
		{
			try
			{
				// The new page is pushed with the current page's view model before the old page is
				// removed, so it takes the old page's place in the stack. A binding context that
				// is not a BasePageViewModel yields a null model.
				var currentPage = Navigation.NavigationStack.Last();

				var model = currentPage.BindingContext as BasePageViewModel;

				await NavigateTo<BasePageViewModel, TPage>(model);

				Navigation.RemovePage(currentPage);
			}
			catch (Exception)
			{
				throw;
			}
		}

		async public Task SetModalRoot<TPage>(TPage page) where TPage : Page
		{
			// Replaces the whole main page. Unless the new page is master-detail, Navigation and
			// NavigationPage then return null.
			MainPage = page;
		}

		public async Task ChangeMainPageTo<TPage>(TPage page, bool hideMenu = true)
			where TPage : Page
		{
			try
			{
				// Throws InvalidCastException if the main page isn't master-detail. The new
				// navigation page starts a fresh detail stack with this page as root.
				var masterDetail = (MasterDetailPage) Application.Current.MainPage;
				masterDetail.Detail = new ClientNavigationPage(page);

				if (hideMenu)
				{
					masterDetail.IsPresented = false;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public async Task NavigateTo<TPage>(TPage page)
			where TPage : Page
		{
			await Navigation.PushAsync(page);
		}

		/// <summary>
		/// Being async void, callers cannot await it, and exceptions after the first await do not
		/// return to the caller. The cast gives null if the created page is not TPage.
		/// </summary>
		public async void ChangeMainPageTo<TPage, TViewModel>(TViewModel vm, bool hideMenu = true)
			where TPage : Page
			where TViewModel : BasePageViewModel
		{
			try
			{
				var page = await vm.PreparePage(typeof (TPage)) as TPage;

				await ChangeMainPageTo(page, hideMenu);

			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Also async void, so completion cannot be awaited.
		/// </summary>
		public async void PopToRootAsync()
		{
			await Navigation.PopToRootAsync();
		}

		public async Task ShowConnectionErrorDialog()
		{
			// Closes only the topmost popup, without animation, so the error dialog replaces it.
			await PopRGPopup(false);
			var dialog = new InternetConnectionErrorDialog(new InternetConnectionErrorDialogViewModel());
			await PushRGPopup(dialog);
		}

		public async Task PushRGPopup(PopupPage page, bool animated = true)
		{
			await PopupNavigation.PushAsync(page, animated);
		}

		public async Task PopRGPopup(bool animated = true)
		{
			// A no-op on an empty popup stack.
			if (PopupNavigation.PopupStack.Any())
			{
				await PopupNavigation.PopAsync(animated);
			}
		}

		/// <summary>
		/// The loading dialog is closed even when func throws; the exception then goes on to the
		/// caller.
		/// </summary>
		public async Task RunWithLoadingDialog(string message, Func<Task> func)
		{
			var loadingDialog = new LoadingDialog(message);
			await PushRGPopup(loadingDialog);
			try
			{
				await func();
			}
			finally
			{
				// Pops whatever popup is on top, which is the loading dialog only if func left no
				// popup above it.
				await PopRGPopup();
			}
		}

		public async Task NavigateTo<TViewModel, TContentPage>(TViewModel vm)
			where TViewModel : BasePageViewModel
			where TContentPage : BaseContentPage
		{
			Page page = await vm.PreparePage(typeof(TContentPage));

			await Navigation.PushAsync(page);
		}

		public async Task GoBack()
		{
			await Navigation.PopAsync();
		}

		/// <summary>
		/// Does nothing unless the main page is master-detail.
		/// </summary>
		public void HideMenu()
		{
			if (MainPage is MasterDetailPage)
			{
				((MasterDetailPage)MainPage).IsPresented = false;
			}
		}

		public void Init()
		{
			// Unsubscribing first keeps repeated Init calls from registering duplicate handlers.
			MessagingCenter.Unsubscribe<Application>(this,
				GlobalMessages.GoBack);

			MessagingCenter.Unsubscribe<Application>(this,
				GlobalMessages.ShowMenu);

			MessagingCenter.Subscribe<Application>(
				this,
				GlobalMessages.GoBack,
				async sender =>
				{
					await GoBack();

					// Sent only after the pop completes, so listeners know the back navigation
					// finished.
					MessagingCenter.Send(Application.Current,
						GlobalMessages.GoBackDone);
				});

			MessagingCenter.Subscribe<Application>(
				this,
				GlobalMessages.ShowMenu,
				sender =>
				{
					var masterDetailPage = MainPage as MasterDetailPage;

					if (masterDetailPage != null)
					{
						masterDetailPage.IsPresented = true;
					}
				});
		}
	}
}

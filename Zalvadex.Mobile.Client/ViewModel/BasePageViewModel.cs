/*
 * Adds a Loading flag and overridable appearance hooks to BaseViewModel. The base hooks finish at
 * once, so overriding types can await them freely.
 */
using System;
using System.Threading.Tasks;

namespace Zalvadex.Mobile.Client.ViewModel
{
    /// <summary>
    /// View model of a page: PreparePage runs OnAppearing and OnDisappearing with the page.
    /// </summary>
    public class BasePageViewModel : BaseViewModel
    {
        private bool _loading;

        public bool Loading
        {
            get { return _loading; }
            set
            {
                // Equal values return early, so bindings get no redundant change event.
                if (_loading == value)
                    return;

                _loading = value;
                OnPropertyChanged();
            }
        }

        public virtual Task OnAppearing()
        {
            return Task.CompletedTask;
        }

        public virtual Task OnDisappearing()
        {
            return Task.CompletedTask;
        }

        protected async Task InwokeWithLoading(Func<Task> action)
        {
            Loading = true;
            try
            {
                await action();
            }
            finally
            {
                // The finally clears Loading even when the action throws, and the exception still
                // reaches the caller.
                Loading = false;
            }
        }
    }
}

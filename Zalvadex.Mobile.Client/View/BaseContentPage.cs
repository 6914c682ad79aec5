/*
 * Abstract base page that takes its binding context and two optional commands in the constructor,
 * then calls the subclass's Initializer to build the UI. Each time the page appears or disappears,
 * the matching command runs if it is set and CanExecute allows it.
 */
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View
{
    public abstract class BaseContentPage : ContentPage, INotifyPropertyChanged
    {
        private ICommand _onAppear;
        private ICommand _onDisappear;

        public ICommand OnAppear
        {
            get { return _onAppear; }
            private set
            {
                if (Equals(_onAppear, value))
                    return;
                _onAppear = value;
                OnPropertyChanged();
            }
        }

        public ICommand OnDisappear
        {
            get { return _onDisappear; }
            private set
            {
                if (Equals(_onDisappear, value))
                    return;
                _onDisappear = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializer is called from this base constructor, so it runs before the subclass
        /// constructor body; subclass field initializers have already run, but anything assigned in
        /// that body is still unset.
        /// </summary>
        public BaseContentPage(object context, ICommand onAppear, ICommand onDisappear)
        {
            OnAppear = onAppear;
            OnDisappear = onDisappear;
            BindingContext = context;
            Initializer();
        }

        protected abstract void Initializer();

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Either command may be null. Both CanExecute and Execute receive a null parameter.
            if (OnAppear != null && OnAppear.CanExecute(null))
                OnAppear.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (OnDisappear != null && OnDisappear.CanExecute(null))
                OnDisappear.Execute(null);
        }
    }
}

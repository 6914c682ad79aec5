/*
 * Raises PropertyChanged for view models. A caller inside a property omits the name and
 * CallerMemberName supplies it; with no subscribers, nothing is raised.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

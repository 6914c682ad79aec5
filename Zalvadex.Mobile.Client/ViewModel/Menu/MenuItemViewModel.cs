/*
 * One entry of the side menu, holding a title and the command run when the entry is chosen. Each
 * property raises a change notification only when its new value differs.
 */
using System;
using System.Windows.Input;

namespace Zalvadex.Mobile.Client.ViewModel.Menu
{
    public class MenuItemViewModel : BasePageViewModel
    {
        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                // The comparison is ordinal, so a change in letter case alone still counts as a
                // change.
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        private ICommand _command;
        public ICommand Command
        {
            get { return _command; }
            set
            {
                if (Equals(_command, value)) return;
                _command = value;
                OnPropertyChanged("Command");
            }
        }
    }
}

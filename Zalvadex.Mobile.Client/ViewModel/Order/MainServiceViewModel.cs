/*
 * Holds the main page's room count, bath count and recurrence. Each setter raises PropertyChanged
 * only when its value really changes. IsCreateMode is fixed at construction from the order mode.
 */
using Zalvadex.Mobile.Contract;

namespace Zalvadex.Mobile.Client.ViewModel.Order
{
    /// <summary>
    /// The main page's choice: rooms, baths and recurrence. One room and one bath to start with.
    /// </summary>
    public class MainServiceViewModel : BaseViewModel
    {
        /// <summary>
        /// The setters accept any int, including 0 or negatives. The minimum of one comes only from
        /// MainPage's decrement handlers.
        /// </summary>
        private int _roomsCount = 1;
        private int _bathsCount = 1;
        /// <summary>
        /// Holds the enum's default value until a recurrence is picked.
        /// </summary>
        private RepeateEvery _repeateEvery;

        public MainServiceViewModel(OrderMode mode)
        {
            IsCreateMode = mode == OrderMode.Create;
        }

        public bool IsCreateMode { get; }

        public int RoomsCount
        {
            get { return _roomsCount; }
            set
            {
                if (_roomsCount == value)
                    return;

                _roomsCount = value;
                OnPropertyChanged();
            }
        }

        public int BathsCount
        {
            get { return _bathsCount; }
            set
            {
                if (_bathsCount == value)
                    return;

                _bathsCount = value;
                OnPropertyChanged();
            }
        }

        public RepeateEvery RepeateEvery
        {
            get { return _repeateEvery; }
            set
            {
                if (_repeateEvery == value)
                    return;

                _repeateEvery = value;
                OnPropertyChanged();
            }
        }
    }
}

/*
 * Implements a Xamarin.Forms frame control for choosing a repeat period, and exposes the chosen
 * value as four boolean flags for binding. When the bindable Selected property changes, the value
 * is copied into the CLR property. That setter recalculates the flags through OnSelectedChanged
 * and then raises PropertyChanged. Taps reach SelectionCommand, which is built in the constructor.
 * It passes the tap parameter on to the bound RepeateEveryChange command and does not set Selected
 * itself. OnSizeAllocated keeps three of the buttons square once a real size is known.
 */
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Zalvadex.Mobile.Contract;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PeriodSelector : Frame, INotifyPropertyChanged
    {
        /// <summary>
        /// The change callback copies the new bindable value into the CLR property, because that
        /// setter is where the four flags are recalculated.
        /// </summary>
        public static readonly BindableProperty SelectedProperty =
            BindableProperty.Create("Selected", typeof(RepeateEvery?), typeof(PeriodSelector), null, BindingMode.TwoWay, 
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var ctrl = (PeriodSelector) bindable;
                    ctrl.Selected = (RepeateEvery?) newValue;
                });

        /// <summary>
        /// The callback copies the bound command into the field that Selection reads, so a
        /// rebinding takes effect on the next tap.
        /// </summary>
        public static readonly BindableProperty RepeateEveryChangeProperty =
            BindableProperty.Create("RepeateEveryChange", typeof(ICommand), typeof(PeriodSelector), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var ctrl = (PeriodSelector) bindable;
                    ctrl.RepeateEveryChange = (ICommand) newValue;
                });

        RepeateEvery? _selected;
        ICommand _repeateEveryChange, _selectionCommand;
        bool _onceSelected, _every2WeeksSelected, _everyMonthSelected, _everyWeekSelected;

        public RepeateEvery? Selected
        {
            get { return _selected; }
            set
            {
                // Equals compares the nullable values by content, and two nulls count as equal, so
                // assigning the same value again raises no events.
                if (Equals(_selected, value))
                    return;

                _selected = value;

                // The flags are refreshed before PropertyChanged for Selected, so any listener
                // reacting to Selected already sees matching flags.
                OnSelectedChanged();

                OnPropertyChanged();
            }
        }

        public ICommand RepeateEveryChange
        {
            get { return _repeateEveryChange; }
            set
            {
                if (Equals(_repeateEveryChange, value))
                    return;

                _repeateEveryChange = value;

                OnPropertyChanged();
            }
        }

        public ICommand SelectionCommand
        {
            get { return _selectionCommand; }
            set
            {
                if (Equals(_selectionCommand, value))
                    return;

                _selectionCommand = value;

                OnPropertyChanged();
            }
        }

        public bool OnceSelected
        {
            get { return _onceSelected; }
            set
            {
                if (_onceSelected == value)
                    return;

                _onceSelected = value;

                OnPropertyChanged();
            }
        }

        public bool Every2WeeksSelected
        {
            get { return _every2WeeksSelected; }
            set
            {
                if (_every2WeeksSelected == value)
                    return;

                _every2WeeksSelected = value;

                OnPropertyChanged();
            }
        }

        public bool EveryMonthSelected
        {
            get { return _everyMonthSelected; }
            set
            {
                if (_everyMonthSelected == value)
                    return;

                _everyMonthSelected = value;

                OnPropertyChanged();
            }
        }

        public bool EveryWeekSelected
        {
            get { return _everyWeekSelected; }
            set
            {
                if (_everyWeekSelected == value)
                    return;

                _everyWeekSelected = value;

                OnPropertyChanged();
            }
        }

        public PeriodSelector()
        {
            InitializeComponent();

            SelectionCommand = new Command(obj =>
            {
                Selection(obj);
            });
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Xamarin.Forms reports -1 for a dimension that has not been measured yet, and the
            // button widths would be meaningless at that point.
            if (width == -1 || height == -1)
                return;

            // Row 1 takes the height of one button's width, so an 80-wide button gives an 80-high
            // row and 80x80 buttons.
            ControlGrid.RowDefinitions[1].Height = EveryWeekSelectedButton.Width;

            EveryWeekSelectedButton.HeightRequest = EveryWeekSelectedButton.Width;
            EveryMonthSelectedButton.HeightRequest = EveryMonthSelectedButton.Width;
            Every2WeeksSelectedButton.HeightRequest = Every2WeeksSelectedButton.Width;
        }

        /// <summary>
        /// Each flag is true only when Selected equals its own member, and a null Selected clears
        /// all four. Because of the setter guards, only flags whose value actually changes raise
        /// PropertyChanged.
        /// </summary>
        public void OnSelectedChanged()
        {
            OnceSelected = Selected == RepeateEvery.Once;
            Every2WeeksSelected = Selected == RepeateEvery.Every2Weeks;
            EveryWeekSelected = Selected == RepeateEvery.EveryWeek;
            EveryMonthSelected = Selected == RepeateEvery.EveryMonth;
        }

        /// <summary>
        /// If no command is bound, the tap is ignored. A disabled control also ignores taps even
        /// when the command could execute. The parameter is forwarded unchanged.
        /// </summary>
        void Selection(object parameter)
        {
            if (RepeateEveryChange != null)
            {
                if (RepeateEveryChange.CanExecute(parameter) && base.IsEnabled)
                    RepeateEveryChange.Execute(parameter);
            }
        }
    }
}

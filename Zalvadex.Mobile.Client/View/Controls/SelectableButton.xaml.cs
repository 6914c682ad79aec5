/*
 * Makes a tappable rounded frame act as one option in a choice group. Each bindable property's
 * change callback copies the bound value into a plain property, and that property raises
 * PropertyChanged itself. IsSelected is computed on demand by comparing Value with ValueToCheck. A
 * tap hands Value to SelectionCommand.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Zalvadex.Mobile.Contract;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvadex.Mobile.Client.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableButton : RoundedCornerFrame , INotifyPropertyChanged
    {
        
        /// <summary>
        /// The change callback only copies into the backing property. The getter reads the field
        /// rather than GetValue, so the two agree only after a binding has changed the value.
        /// </summary>
        public static readonly BindableProperty SelectionCommandProperty = BindableProperty.Create(
            propertyName: "SelectionCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(SelectableButton),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) => ((SelectableButton)bindable).SelectionCommand = (ICommand)newValue);


        private ICommand _SelectionCommand;
        public ICommand SelectionCommand
        {
            get { return _SelectionCommand; }
            set
            {
                // Skips the notification when the same command is assigned again.
                if (Equals(_SelectionCommand, value)) return;
                _SelectionCommand = value;
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            propertyName: "Value",
            returnType: typeof(Object),
            declaringType: typeof(SelectableButton),
            defaultValue: default(Object),
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) => ((SelectableButton)bindable).Value = newValue);


        private Object _Value;
        public Object Value
        {
            get { return _Value; }
            set
            {
                if (Equals(_Value, value)) return;
                _Value = value;
                // IsSelected has no setter, so its notification is raised here by hand. Without
                // it, bindings on IsSelected would keep showing the old state after Value or
                // ValueToCheck changes.
                OnPropertyChanged("IsSelected");
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ValueToCheckProperty = BindableProperty.Create(
            propertyName: "ValueToCheck",
            returnType: typeof(Object),
            declaringType: typeof(SelectableButton),
            defaultValue: default(Object),
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) => ((SelectableButton)bindable).ValueToCheck = newValue);


        private Object _ValueToCheck;
        public Object ValueToCheck
        {
            get { return _ValueToCheck; }
            set
            {
                if (Equals(_ValueToCheck, value)) return;
                _ValueToCheck = value;
                OnPropertyChanged("IsSelected");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null becomes empty and the text is trimmed before storage, so "  Yes " is stored as
        /// "Yes".
        /// </summary>
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
            propertyName: "Label",
            returnType: typeof(string),
            declaringType: typeof(SelectableButton),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) => ((SelectableButton)bindable).Label = ((string)newValue??string.Empty).Trim());


        private string _Label;
        public string Label
        {
            get { return _Label; }
            set
            {
                // Uses an ordinal comparison, so a change in letter case alone still counts as a
                // change.
                if (string.Equals(_Label,value, StringComparison.Ordinal)) return;
                _Label = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get
            {
                // A null on either side means not selected, even when both sides are null.
                if (Value == null || ValueToCheck == null) return false;
                // Equals compares boxed values by content, so two boxed 3s match even though == on
                // Object compares references. The == term only adds the reference-equality case.
                return Value.Equals(ValueToCheck) || Value == ValueToCheck;

            }
        }
        public SelectableButton ()
		{
			InitializeComponent();
        }

	    private void ButtonTapped(object sender, EventArgs e)
	    {
	        // Does nothing when no command is set or when CanExecute rejects Value. The parameter
	        // is Value, not ValueToCheck.
	        if (SelectionCommand==null || !SelectionCommand.CanExecute(Value)) return;
	        SelectionCommand.Execute(Value);
	    }
    }
}

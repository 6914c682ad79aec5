/*
 * Button subclass with a tap color: a binding sets the bindable property, whose change callback
 * copies the value into the field-backed TapColor, which raises PropertyChanged.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Controls
{
    public class ButtonClickColor : Button,INotifyPropertyChanged
    {
        private Color tapColor;

        public Color TapColor
        {
            get { return tapColor; }
            set
            {
                // Skips equal colors so PropertyChanged fires only on real changes.
                if (Equals(tapColor, value))
                    return;
                tapColor = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Defaults to transparent and binds one-way.
        /// </summary>
        public static readonly BindableProperty TapColorProperty = BindableProperty.Create("TapColor", typeof(Color), typeof(ButtonClickColor), Color.Transparent, BindingMode.OneWay, null,
            (bindable, oldValue, newValue) => ((ButtonClickColor)bindable).TapColor = (Color)newValue);
    }
}

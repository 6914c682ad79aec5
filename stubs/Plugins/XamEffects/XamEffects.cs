// Stands in for the XamEffects library (not served): the attached properties TouchEffect.Color (the
// touch highlight colour, which a platform effect would draw) and Commands.Tap (a tap on the view
// runs the command, through a TapGestureRecognizer).
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace XamEffects
{
    public static class TouchEffect
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(TouchEffect), Color.Default);
    }

    public static class Commands
    {
        public static readonly BindableProperty TapProperty =
            BindableProperty.CreateAttached("Tap", typeof(ICommand), typeof(Commands), null, propertyChanged: OnTapChanged);

        private static void OnTapChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View view))
                return;
            var old = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(g => oldValue != null && g.Command == oldValue);
            if (old != null)
                view.GestureRecognizers.Remove(old);
            if (newValue != null)
                view.GestureRecognizers.Add(new TapGestureRecognizer { Command = (ICommand)newValue });
        }
    }
}

/*
 * A centered label showing a section title, with a default font size of 18. The label follows
 * SectionName and SectionNameFontSize through bindings sourced on the header itself, so a page
 * sets them on the header whatever its BindingContext.
 */
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View
{
    /// <summary>
    /// The title of a page section.
    /// </summary>
    public class SectionHeader : ContentView
    {
        public static readonly BindableProperty SectionNameProperty =
            BindableProperty.Create(nameof(SectionName), typeof(string), typeof(SectionHeader));

        public static readonly BindableProperty SectionNameFontSizeProperty =
            BindableProperty.Create(nameof(SectionNameFontSize), typeof(double), typeof(SectionHeader), 18d);

        public string SectionName
        {
            get { return (string)GetValue(SectionNameProperty); }
            set { SetValue(SectionNameProperty, value); }
        }

        public double SectionNameFontSize
        {
            get { return (double)GetValue(SectionNameFontSizeProperty); }
            set { SetValue(SectionNameFontSizeProperty, value); }
        }

        public SectionHeader()
        {
            var label = new Label { HorizontalTextAlignment = TextAlignment.Center };
            // The text takes the "backgroundColor" resource, the same key the order total footer
            // uses for its fill, and follows that resource if it changes.
            label.SetDynamicResource(Label.TextColorProperty, "backgroundColor");
            label.SetBinding(Label.TextProperty, new Binding(nameof(SectionName), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(SectionNameFontSize), source: this));
            Content = label;
        }
    }
}

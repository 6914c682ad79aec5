/*
 * Fills a StackLayout with one view per item of ItemsSource, each created from ItemTemplate and
 * bound to its item. Build runs only when either property is assigned, so changes inside the same
 * collection show only after ItemsSource is set again.
 */
using System.Collections;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Controls
{
    /// <summary>
    /// A StackLayout with one child made from ItemTemplate for each item of ItemsSource.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView),
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Build());

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView),
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Build());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        private void Build()
        {
            // Clearing first makes every Build a full rebuild. It also leaves the layout empty
            // when either property is null.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (var item in ItemsSource)
            {
                // Each item gets a fresh view, and the template's root must be a View for this
                // cast to succeed.
                var view = (Xamarin.Forms.View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}

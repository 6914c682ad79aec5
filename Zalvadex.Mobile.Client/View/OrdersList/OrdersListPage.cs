/*
 * Lets a binding supply a command that is run with each list item as it appears on screen. The
 * bindable property feeds a plain field, and the item-appearing handler reads that field.
 */
using System.Windows.Input;

using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.OrdersList
{
    public partial class OrdersListPage : BaseContentPage
    {
        /// <summary>
        /// When a binding sets a new value, the callback copies it into the field. A value that is
        /// not an ICommand becomes null.
        /// </summary>
        public static readonly BindableProperty ListItemAppearingProperty =
            BindableProperty.Create(
                nameof(ListItemAppearing),
                typeof(ICommand), 
                typeof(OrdersListPage), 
                propertyChanged: (bindable, oldValue, newValue) => 
                {
                    ((OrdersListPage)bindable).ListItemAppearing = newValue as ICommand;
                }
            );

        private ICommand listItemAppearing;
        public ICommand ListItemAppearing
        {
            get => listItemAppearing;
            set
            {
                // Skips raising PropertyChanged when the same command is assigned again.
                if (Equals(listItemAppearing, value))
                {
                    return;
                }
                listItemAppearing = value;
                OnPropertyChanged(nameof(ListItemAppearing));
            }
        }

        public OrdersListPage(object context, ICommand onAppear, ICommand onDisappear) : base(context, onAppear, onDisappear)
        {
        }

        protected override void Initializer()
        {
            InitializeComponent();
        }

        void ListView_ItemAppearing(System.Object sender, ItemVisibilityEventArgs e)
        {
            // Runs nothing when no command is set or CanExecute rejects the item.
            if (ListItemAppearing != null && ListItemAppearing.CanExecute(e.Item))
            {
                ListItemAppearing.Execute(e.Item);
            }
        }
    }
}

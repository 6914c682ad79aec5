/*
 * Shows a 60×60 avatar beside the full name and a read-only rating. All four bindable properties
 * share the Changed callback, which rewrites the image source, the name text and the rating value
 * in one pass. Nothing is shown until one of the properties is first set.
 */
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Controls
{
    /// <summary>
    /// An executive's photo, names and rating.
    /// </summary>
    public class ExecutiveInfoBlock : ContentView
    {
        /// <summary>
        /// Any one of the four properties changing refreshes all three views, using the current
        /// values of the others.
        /// </summary>
        public static readonly BindableProperty AvatarProperty =
            BindableProperty.Create(nameof(Avatar), typeof(string), typeof(ExecutiveInfoBlock), propertyChanged: Changed);

        public static readonly BindableProperty FirstNameProperty =
            BindableProperty.Create(nameof(FirstName), typeof(string), typeof(ExecutiveInfoBlock), propertyChanged: Changed);

        public static readonly BindableProperty LastNameProperty =
            BindableProperty.Create(nameof(LastName), typeof(string), typeof(ExecutiveInfoBlock), propertyChanged: Changed);

        public static readonly BindableProperty RatingProperty =
            BindableProperty.Create(nameof(Rating), typeof(double), typeof(ExecutiveInfoBlock), 0d, propertyChanged: Changed);

        private readonly Image _avatar = new Image { WidthRequest = 60, HeightRequest = 60, Aspect = Aspect.AspectFill };
        private readonly Label _name = new Label { FontSize = 16, TextColor = ClientApp.BlueGrayColor };
        /// <summary>
        /// Read-only with 20-unit items, so it only displays Rating.
        /// </summary>
        private readonly RatingView _rating = new RatingView { ReadOnly = true, ItemSize = 20, HeightRequest = 20 };

        public string Avatar
        {
            get { return (string)GetValue(AvatarProperty); }
            set { SetValue(AvatarProperty, value); }
        }

        public string FirstName
        {
            get { return (string)GetValue(FirstNameProperty); }
            set { SetValue(FirstNameProperty, value); }
        }

        public string LastName
        {
            get { return (string)GetValue(LastNameProperty); }
            set { SetValue(LastNameProperty, value); }
        }

        public double Rating
        {
            get { return (double)GetValue(RatingProperty); }
            set { SetValue(RatingProperty, value); }
        }

        /// <summary>
        /// Changed is not called here, so the image, name and rating stay empty until a property is
        /// assigned.
        /// </summary>
        public ExecutiveInfoBlock()
        {
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { _avatar, new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { _name, _rating } } }
            };
        }

        private static void Changed(BindableObject bindable, object oldValue, object newValue)
        {
            var block = (ExecutiveInfoBlock)bindable;
            // A null or empty Avatar clears the image. Otherwise the string goes through
            // ImageSource's implicit conversion from string.
            block._avatar.Source = string.IsNullOrEmpty(block.Avatar) ? null : (ImageSource)block.Avatar;
            // With FirstName "Ann" and a null LastName, this gives "Ann " and then "Ann". With
            // both names null, the text is empty.
            block._name.Text = string.Format("{0} {1}", block.FirstName, block.LastName).Trim();
            block._rating.Value = block.Rating;
        }
    }
}

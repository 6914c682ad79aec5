/*
 * Builds the order summary page in code and binds it to the view model: executive info, order
 * detail lines turned into formatted text by converters, a vacuum cleaner switch, a promo code
 * row, and a footer with the total and a next button. Appearing awaits the view model's
 * OnAppearing behind a flag. Disappearing pops back through YourOrderPopupPage unless that load is
 * still running or a popup is open.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Zalvadex.Mobile.Client.View.Controls;
using Zalvadex.Mobile.Client.ViewModel;
using Zalvadex.Mobile.Client.ViewModel.Converters;
using Zalvadex.Mobile.Control.Converter;
using Zalvadex.Mobile.Control.MarkupExtension;
using XamEffects;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Order
{
    public partial class YourOrderPage : BaseContentPage
    {
        #region Private fields

        /// <summary>
        /// Set only while the view model's OnAppearing is awaited; the disappearing handler also
        /// reads it.
        /// </summary>
        private bool _isOrderSelectedPageAppearing;

        #endregion

        // The view model's appearing runs in OnPageAppearing only, so the base gets no appear command.
        public YourOrderPage(object context, ICommand onAppear, ICommand onDisappear) : base(context, null, onDisappear)
        {
            Disappearing += OnPageDisappearing;
            Appearing += OnPageAppearing;
        }

        async void OnPageAppearing(object sender, EventArgs e)
        {
            if (this._isOrderSelectedPageAppearing)
                return;

            this._isOrderSelectedPageAppearing = true; // use flag to make sure
            // that OnPageAppearing is handled only once

            // Cleared after the await, also when OnAppearing throws, so later loads still run.
            try
            {
                await ((BasePageViewModel)BindingContext).OnAppearing();
            }
            finally
            {
                this._isOrderSelectedPageAppearing = false;
            }
        }

        private async void OnPageDisappearing(object sender, EventArgs e)
        {
            // A page that disappears while its load is still awaited triggers no navigation.
            if (this._isOrderSelectedPageAppearing)
                return;

            // Only popups whose direct base type is BasePopupPage count, so deeper subclasses do
            // not block the pop.
            var currentPage = PopupNavigation.PopupStack?.LastOrDefault(x => x.GetType().BaseType == typeof(BasePopupPage));

            if (currentPage == null)
            {
                await YourOrderPopupPage.PopToLast(this.Navigation);
            }
        }

        protected override void Initializer()
        {
            InitializeComponent();
        }

        #region Layout

        /// <summary>
        /// The promo button and the activity indicator share promo grid column 2. Each one's
        /// visibility has its own binding.
        /// </summary>
        private void InitializeComponent()
        {
            var mainServicesLineConverter = new OrderMainServicesLineConverter();
            var timeLineConverter = new OrderTimeLineConverter();
            var addressLineConverter = new OrderAddressLineConverter();
            var extraServicesLineConverter = new OrderExtraServicesLineConverter();
            var boolNegateConverter = new NegateBooleanConverter();
            var orderRepeateEveryConverter = new ValueConverterGroup
            {
                new OrderRepeateEveryToTextConverter(),
                new StringToUpperCaseConverter()
            };

            Resources = new ResourceDictionary
            {
                { "mainServicesLineConverter", mainServicesLineConverter },
                { "timeLineConverter", timeLineConverter },
                { "addressLineConverter", addressLineConverter },
                { "extraServicesLineConverter", extraServicesLineConverter },
                { "boolNegateConverter", boolNegateConverter },
                { "orderRepeateEveryConverter", orderRepeateEveryConverter }
            };

            Padding = new Thickness(7, 5, 7, 5);

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // header
            var headerLayout = new StackLayout
            {
                Padding = new Thickness(10, 1, 10, 1),
                VerticalOptions = LayoutOptions.Start
            };
            var sectionHeader = new SectionHeader
            {
                SectionName = Translate("YourOrderSectionName"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            sectionHeader.SetValue(SectionHeader.SectionNameFontSizeProperty, 18);
            headerLayout.Children.Add(sectionHeader);
            rootLayout.Children.Add(headerLayout);

            // executive
            var executiveInfoBlock = new ExecutiveInfoBlock
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 80
            };
            executiveInfoBlock.SetBinding(ExecutiveInfoBlock.AvatarProperty, new Binding(".TimeSlots.Executive.Avatar"));
            executiveInfoBlock.SetBinding(ExecutiveInfoBlock.FirstNameProperty, new Binding(".TimeSlots.Executive.FirstName"));
            executiveInfoBlock.SetBinding(ExecutiveInfoBlock.LastNameProperty, new Binding(".TimeSlots.Executive.LastName"));
            executiveInfoBlock.SetBinding(ExecutiveInfoBlock.RatingProperty, new Binding(".TimeSlots.Executive.AvgRating"));
            rootLayout.Children.Add(executiveInfoBlock);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var scrollLayout = new StackLayout
            {
                Padding = new Thickness(10, 1, 10, 1)
            };

            // order details
            var detailsLayout = new StackLayout
            {
                Padding = new Thickness(20, 0, 20, 0)
            };

            var repeatGrid = new Grid();
            repeatGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("MainService.IsCreateMode"));
            repeatGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            repeatGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });

            var repeatFrame = new RoundedCornerFrame
            {
                HeightRequest = 30,
                Padding = new Thickness(0),
                OutlineColor = StaticColor("backgroundColor"),
                HasShadow = false,
                CornerRadius = 10f
            };
            Grid.SetColumn(repeatFrame, 0);
            Grid.SetRow(repeatFrame, 0);

            var repeatLabel = new Label
            {
                TextColor = StaticColor("backgroundColor"),
                FontSize = 9,
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            repeatLabel.SetBinding(Label.TextProperty, new Binding("MainService.RepeateEvery", converter: orderRepeateEveryConverter));
            repeatFrame.Content = repeatLabel;
            repeatGrid.Children.Add(repeatFrame);
            detailsLayout.Children.Add(repeatGrid);

            var timeLabel = new Label();
            timeLabel.SetBinding(Label.FormattedTextProperty, new Binding(".", converter: timeLineConverter));
            detailsLayout.Children.Add(timeLabel);

            var mainServicesLabel = new Label();
            mainServicesLabel.SetBinding(Label.FormattedTextProperty, new Binding(".", converter: mainServicesLineConverter));
            detailsLayout.Children.Add(mainServicesLabel);

            var addressLabel = new Label();
            addressLabel.SetBinding(Label.FormattedTextProperty, new Binding(".", converter: addressLineConverter));
            detailsLayout.Children.Add(addressLabel);

            detailsLayout.Children.Add(new BoxView
            {
                Margin = new Thickness(0),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = StaticColor("backgroundColor")
            });

            var extraServicesLabel = new Label();
            extraServicesLabel.SetBinding(Label.FormattedTextProperty, new Binding(".", converter: extraServicesLineConverter));
            detailsLayout.Children.Add(extraServicesLabel);

            detailsLayout.Children.Add(new BoxView
            {
                Margin = new Thickness(0),
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = StaticColor("exWidgetBackgroundColor")
            });

            scrollLayout.Children.Add(detailsLayout);

            // vacuum cleaner
            var vacuumCleanerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            var vacuumCleanerSwitch = new Switch();
            vacuumCleanerSwitch.SetBinding(Switch.IsToggledProperty, new Binding("VacuumCleaner"));
            vacuumCleanerLayout.Children.Add(vacuumCleanerSwitch);
            vacuumCleanerLayout.Children.Add(new Label
            {
                Text = TranslateToUpper("VacuumCleanerSwitch"),
                TextColor = StaticColor("backgroundColor")
            });
            scrollLayout.Children.Add(vacuumCleanerLayout);

            scrollLayout.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            // promo code
            var promoFooter = new Zalvadex.Mobile.Control.View.ContentViewRoundedCorners
            {
                BackgroundColor = StaticColor("backgroundColor"),
                CornerRadius = 10,
                Padding = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 50
            };
            promoFooter.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPromoFooterVisible"));

            var promoGrid = new Grid
            {
                ColumnSpacing = 10,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            promoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            promoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            promoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            promoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

            var giftImage = new Image
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromFile("gift.png")
            };
            Grid.SetRow(giftImage, 0);
            Grid.SetColumn(giftImage, 0);
            promoGrid.Children.Add(giftImage);

            CheckCodePromoEntry = new Zalvadex.Mobile.Control.View.NoBorderEntry
            {
                Placeholder = Translate("YourPromoCode"),
                Margin = new Thickness(0),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            CheckCodePromoEntry.SetBinding(Entry.TextProperty, new Binding("PromoCode"));
            Grid.SetRow(CheckCodePromoEntry, 0);
            Grid.SetColumn(CheckCodePromoEntry, 1);
            CheckCodePromoEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding(".PromoCodeEditable"));

            var enabledTrigger = new Trigger(typeof(Entry))
            {
                Property = VisualElement.IsEnabledProperty,
                Value = true
            };
            enabledTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = ApplicationResource("whiteColor")
            });
            CheckCodePromoEntry.Triggers.Add(enabledTrigger);

            var disabledTrigger = new Trigger(typeof(Entry))
            {
                Property = VisualElement.IsEnabledProperty,
                Value = false
            };
            disabledTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = ApplicationResource("lightGrayColor")
            });
            CheckCodePromoEntry.Triggers.Add(disabledTrigger);
            promoGrid.Children.Add(CheckCodePromoEntry);

            var promoButton = new Zalvadex.Mobile.Control.View.ContentViewRoundedCorners
            {
                BackgroundColor = StaticColor("whiteColor")
            };
            Grid.SetRow(promoButton, 0);
            Grid.SetColumn(promoButton, 2);
            promoButton.SetValue(TouchEffect.ColorProperty, StaticColor("backgroundColor"));
            promoButton.SetBinding(Commands.TapProperty, new Binding("PromoCheck"));
            promoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPromoButtonVisible"));
            promoButton.CornerRadius = new OnPlatform<double> { Android = 15, iOS = 5 };
            promoButton.Content = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = StaticColor("backgroundColor"),
                Text = ">"
            };
            promoGrid.Children.Add(promoButton);

            var promoActivityIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(promoActivityIndicator, 0);
            Grid.SetColumn(promoActivityIndicator, 2);
            promoActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("PromoChecking"));
            promoActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("PromoChecking"));
            promoGrid.Children.Add(promoActivityIndicator);

            promoFooter.Content = promoGrid;
            scrollLayout.Children.Add(promoFooter);

            scrollView.Content = scrollLayout;
            rootLayout.Children.Add(scrollView);

            // footer
            var footerLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(0, 0, 0, 10)
            };

            var orderTotalFooter = new OrderTotalFooterView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = new OnPlatform<double> { Android = 60, iOS = 50 }
            };
            orderTotalFooter.SetBinding(VisualElement.IsVisibleProperty, new Binding("Loading", converter: boolNegateConverter));
            orderTotalFooter.SetBinding(OrderTotalFooterView.PriceProperty, new Binding("TotalPrice"));
            orderTotalFooter.SetBinding(OrderTotalFooterView.DurationProperty, new Binding("TotalTime"));
            footerLayout.Children.Add(orderTotalFooter);

            NextButton = new Button
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                Text = Translate("MakeOrderButton"),
                BackgroundColor = (Color)ApplicationResource("backgroundColor"),
                TextColor = (Color)ApplicationResource("whiteColor"),
                WidthRequest = 100,
                BorderRadius = 10
            };
            NextButton.SetBinding(Button.CommandProperty, new Binding("Next"));
            footerLayout.Children.Add(NextButton);

            rootLayout.Children.Add(footerLayout);

            Content = rootLayout;
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static string TranslateToUpper(string key)
        {
            return (string)new TranslateExtensionToUpper { Text = key }.ProvideValue(null);
        }

        private static object ApplicationResource(string key)
        {
            return new ApplicationResourceExtension { Key = key }.ProvideValue(null);
        }

        private static Color StaticColor(string key)
        {
            // The cast throws if the resource under this key is not a Color.
            return (Color)Application.Current.Resources[key];
        }

        #endregion
    }
}

// Stand-in for PanCardView: a cards view that shows the selected item's card, built from ItemTemplate
// with the item as its BindingContext, and an indicators control with one dot per item.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using PanCardView.Controls;
using Xamarin.Forms;

namespace PanCardView
{
    /// <summary>
    /// This stub has no pan or swipe gestures, so SelectedIndex changes only when it is set or
    /// bound, unlike PanCardView, where swiping moves between cards.
    /// </summary>
    public class CardsView : AbsoluteLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CardsView), null,
            propertyChanged: (b, o, n) => ((CardsView)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CardsView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CardsView)b).ShowSelected());

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView), null,
            propertyChanged: (b, o, n) => ((CardsView)b).ShowSelected());

        public static readonly BindableProperty IsCyclicalProperty = BindableProperty.Create(nameof(IsCyclical), typeof(bool), typeof(CardsView), false);

        View card;

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>Whether swiping past the last card comes back to the first.</summary>
        public bool IsCyclical
        {
            // The value is stored but nothing reads it, since this stub has no swiping to wrap
            // around.
            get => (bool)GetValue(IsCyclicalProperty);
            set => SetValue(IsCyclicalProperty, value);
        }

        void OnItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null)
                oldItems.CollectionChanged -= OnItemsChanged;
            if (newItems != null)
                newItems.CollectionChanged += OnItemsChanged;
            ShowSelected();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowSelected();

        /// <summary>Replaces the shown card with a new one for the selected item, and updates the indicators.</summary>
        void ShowSelected()
        {
            if (card != null)
                Children.Remove(card);
            card = null;
            var items = ItemsSource;
            var index = SelectedIndex;
            if (ItemTemplate != null && items != null && index >= 0 && index < items.Count)
            {
                card = (View)ItemTemplate.CreateContent();
                card.BindingContext = items[index];
                SetLayoutBounds(card, new Rectangle(0, 0, 1, 1));
                SetLayoutFlags(card, AbsoluteLayoutFlags.All);
                Children.Insert(0, card);
            }
            foreach (var indicators in Children.OfType<IndicatorsControl>())
                indicators.Show(items?.Count ?? 0, index);
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is IndicatorsControl indicators)
            {
                SetLayoutBounds(indicators, new Rectangle(0.5, 1, -1, -1));
                SetLayoutFlags(indicators, AbsoluteLayoutFlags.PositionProportional);
                indicators.Show(ItemsSource?.Count ?? 0, SelectedIndex);
            }
        }
    }

    public class CarouselView : CardsView
    {
    }
}

namespace PanCardView.Controls
{
    /// <summary>One dot (a Frame) per item of the cards view it is placed in; the selected one has its own style.</summary>
    public class IndicatorsControl : StackLayout
    {
        public static readonly BindableProperty SelectedIndicatorStyleProperty = BindableProperty.Create(nameof(SelectedIndicatorStyle), typeof(Style), typeof(IndicatorsControl));

        public static readonly BindableProperty UnselectedIndicatorStyleProperty = BindableProperty.Create(nameof(UnselectedIndicatorStyle), typeof(Style), typeof(IndicatorsControl));

        public IndicatorsControl()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 5;
            Margin = new Thickness(10);
        }

        public Style SelectedIndicatorStyle
        {
            get => (Style)GetValue(SelectedIndicatorStyleProperty);
            set => SetValue(SelectedIndicatorStyleProperty, value);
        }

        public Style UnselectedIndicatorStyle
        {
            get => (Style)GetValue(UnselectedIndicatorStyleProperty);
            set => SetValue(UnselectedIndicatorStyleProperty, value);
        }

        internal void Show(int count, int selectedIndex)
        {
            Children.Clear();
            for (var i = 0; i < count; i++)
                Children.Add(new Frame
                {
                    Style = i == selectedIndex ? SelectedIndicatorStyle : UnselectedIndicatorStyle,
                    WidthRequest = 10,
                    HeightRequest = 10,
                    CornerRadius = 5,
                    Padding = 0,
                    HasShadow = false
                });
        }
    }
}

/*
 * Builds, in code, the card for one employee on the main page: a header with previous/next arrows
 * around the employee name, then sections for earnings, deductions and INSS benefits, and finally
 * the net value row. LoadDataTemplate returns a ContentView that wraps a vertical ScrollView. The
 * arrow taps and arrow colours bind through the page found by FindReference, using paths that
 * start at the page's BindingContext. The name, lists, totals and section visibility bind to the
 * card's own BindingContext. FindResource checks the parents in parentValues first, then the
 * application resources, and throws if no match is found. The five key labels are registered in a
 * name scope that belongs to this card.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using ESocial.Web.Servicos.Entidades;

namespace eSocialEmpregador.Views
{
    public partial class TelaPrincipal : ContentPage
    {
        /// <summary>
        /// Only runs InitializeComponent; the card layout is not built here but in
        /// LoadDataTemplate.
        /// </summary>
        public TelaPrincipal()
        {
            InitializeComponent();
        }

        private sealed partial class ModeloCartaoEmpregado
        {
            /// <summary>
            /// Builds a new view tree on every call and caches nothing, so each card gets its own
            /// controls, name scope and bindings. All resource lookups happen while the tree is
            /// built, so a missing key throws KeyNotFoundException before anything is returned.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The page is looked up once and used as the explicit Source of the navigation
                // bindings. That is why their paths begin with "BindingContext." and read the
                // page's view model rather than the card's item. If no parent scope knows this
                // name, the result is null.
                object page = FindReference("TelaPrincipalPage");
                // Declared up front because the converter fetched for the previous arrow is reused
                // later by the next arrow's binding. If the next arrow were built before that
                // lookup, its binding would get a null converter.
                IValueConverter limitConverter = null;

                var contentView = new ContentView();
                // A fresh scope for each card keeps the names registered at the end local to this
                // card, so several cards can register the same five names without meeting each
                // other.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(contentView, nameScope);

                // Scrolls vertically and always shows the scrollbar; FillAndExpand lets it take
                // all the height the card is given.
                var scrollView = new ScrollView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = ScrollOrientation.Vertical,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                    BackgroundColor = Color.Red
                };

                // Thickness order is left, top, right, bottom: 5 on each side, 15 above the header
                // and 20 below the net value row.
                var mainLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(5, 15, 5, 20)
                };

                // Header with employee navigation
                var headerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(20, 0, 20, 0),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.Transparent
                };

                var headerGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.Transparent
                };
                // One star-sized row, so the three header cells share the same vertical band.
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // Three columns sized Auto, Star, Auto: the arrow columns take their content width
                // (the 30x30 images) and the name column takes the rest. For example, on a
                // 300-wide grid with 30-wide arrows, the name gets 240.
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // The whole stack in column 0 is the tap target for the previous arrow, not just
                // the image inside it.
                var previousLayout = new StackLayout { Orientation = StackOrientation.Vertical };
                Grid.SetRow(previousLayout, 0);
                Grid.SetColumn(previousLayout, 0);
                var previousTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // One tap runs the page view model's command, not a command on the card's item,
                // because the binding source is the page.
                previousTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EmpregadoAnteriorCommand", source: page));
                previousLayout.GestureRecognizers.Add(previousTap);

                var previousImage = new Image
                {
                    HeightRequest = 30,
                    WidthRequest = 30,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // The glyph is drawn with the FontAwesome font set a few lines below; only the
                // colour changes with the navigation limit, never the glyph.
                var previousIcon = new FontImageSource { Glyph = "\uF104" };
                // The converter is fetched here and kept in limitConverter so the next arrow can
                // reuse it further down.
                limitConverter = (IValueConverter)FindResource("LimiteNavegacaoToColorConverter");
                // The colour follows the page flag through the converter, so the arrow's tint
                // shows whether moving back is possible. The tap command is bound separately and
                // is not switched off by this binding.
                previousIcon.SetBinding(FontImageSource.ColorProperty, new Binding("BindingContext.IsEnableEmpregadoAnterior", converter: limitConverter, source: page));
                previousIcon.FontFamily = (string)FindResource("FontAwesome");
                // The explicit double cast throws InvalidCastException if the resource under this
                // key holds any other type; the same applies to every cast of FindResource below.
                previousIcon.Size = (double)FindResource("Fonte24");
                previousImage.Source = previousIcon;
                previousLayout.Children.Add(previousImage);
                headerGrid.Children.Add(previousLayout);

                // Column 1 is the star column, so this stack gets all the width the two arrows
                // leave free.
                var employeeLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(employeeLayout, 0);
                Grid.SetColumn(employeeLayout, 1);

                var lblEmpregado = new Label { AutomationId = "lblEmpregado" };
                // This binding has no Source, so Nome is read from the card's own BindingContext,
                // the current employee item.
                lblEmpregado.SetBinding(Label.TextProperty, new Binding("Nome"));
                // The colour comes from a resource key, and the same key is used for nearly every
                // text on the card.
                lblEmpregado.TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao");
                lblEmpregado.FontSize = (double)FindResource("Fonte22");
                lblEmpregado.FontAttributes = FontAttributes.Bold;
                lblEmpregado.HorizontalTextAlignment = TextAlignment.Center;
                lblEmpregado.HorizontalOptions = LayoutOptions.CenterAndExpand;
                employeeLayout.Children.Add(lblEmpregado);

                // Starts hidden, and nothing in this method ever makes it visible; it only carries
                // the bound contract id.
                var contractLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                contractLabel.SetBinding(Label.TextProperty, new Binding("IdContrato"));
                employeeLayout.Children.Add(contractLabel);
                headerGrid.Children.Add(employeeLayout);

                // Mirrors the previous arrow in column 2, so the two arrows sit on either side of
                // the name.
                var nextLayout = new StackLayout { Orientation = StackOrientation.Vertical };
                Grid.SetRow(nextLayout, 0);
                Grid.SetColumn(nextLayout, 2);
                var nextTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Bound to the page view model's next-employee command, the same way as the
                // previous arrow.
                nextTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ProximoEmpregadoCommand", source: page));
                nextLayout.GestureRecognizers.Add(nextTap);

                // Uses End and EndAndExpand where the previous arrow uses Start, so each arrow
                // sits against its own outer edge.
                var nextImage = new Image
                {
                    HeightRequest = 30,
                    WidthRequest = 30,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                var nextIcon = new FontImageSource { Glyph = "\uF105" };
                // Reuses limitConverter from the previous arrow, so both arrows apply the same
                // flag-to-colour mapping, each to its own page flag.
                nextIcon.SetBinding(FontImageSource.ColorProperty, new Binding("BindingContext.IsEnableEmpregadoPosterior", converter: limitConverter, source: page));
                nextIcon.FontFamily = (string)FindResource("FontAwesome");
                nextIcon.Size = (double)FindResource("Fonte24");
                nextImage.Source = nextIcon;
                nextLayout.Children.Add(nextImage);
                headerGrid.Children.Add(nextLayout);

                // The grid is wrapped in a horizontal stack with 20 side margins, which keeps the
                // header away from the card's padded edges.
                headerLayout.Children.Add(headerGrid);
                mainLayout.Children.Add(headerLayout);

                // Earnings
                var earningsLayout = new StackLayout { BackgroundColor = (Color)FindResource("CorFundoVerdeLista") };
                // The whole earnings block, with its title, rows and total, is hidden or shown by
                // one item flag.
                earningsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleVencimento"));

                var earningsTitleLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 10, 0, 0)
                };
                // A fixed caption with font size 14, while the totals below use the Fonte16
                // resource.
                earningsTitleLayout.Children.Add(new Label
                {
                    AutomationId = "lblVencimento",
                    Text = "VENCIMENTOS",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0, 5, 0, 0),
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                // The currency caption has a right margin of 55, while the total values below have
                // 30, so the caption sits further left than the amounts.
                earningsTitleLayout.Children.Add(new Label
                {
                    Text = "R$",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0, 5, 55, 0),
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                earningsLayout.Children.Add(earningsTitleLayout);

                // The left margin of 10 matches the title and total rows, so the list lines up
                // with them.
                var earningsGrid = new DynamicGridView { Margin = new Thickness(10, 5, 0, 0) };
                // The rows come from the item's earnings list; how they are laid out is up to
                // DynamicGridView.
                earningsGrid.SetBinding(DynamicGridView.DynamicRowsProperty, new Binding("ListaVencimentosDescValor"));
                // The value set here is the resource key string, not a Color, so the grid receives
                // only the name of the colour resource.
                earningsGrid.SetValue(DynamicGridView.CorLabelProperty, "CorVerdeEscuroTituloBotao");
                earningsLayout.Children.Add(earningsGrid);

                // Unlike the other two total rows, this one uses Fill instead of FillAndExpand
                // horizontally.
                var earningsTotalLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(10, 5, 0, 10)
                };
                earningsTotalLayout.Children.Add(new Label
                {
                    Text = "Total",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = (double)FindResource("Fonte16"),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                var lblTotalVencimentos = new Label
                {
                    AutomationId = "lblTotalVencimentos",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = (double)FindResource("Fonte16"),
                    Margin = new Thickness(0, 0, 30, 0),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                };
                // The text is shown as the model formats it; this binding adds no StringFormat or
                // converter.
                lblTotalVencimentos.SetBinding(Label.TextProperty, new Binding("VlrTotalVencimentosFormatado"));
                earningsTotalLayout.Children.Add(lblTotalVencimentos);
                earningsLayout.Children.Add(earningsTotalLayout);
                mainLayout.Children.Add(earningsLayout);

                // Deductions
                var deductionsLayout = new StackLayout { BackgroundColor = (Color)FindResource("CorFundoVerdeClaroLista") };
                // Each section has its own visibility flag, so any mix of the three sections can
                // be shown.
                deductionsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleDesconto"));
                // Unlike earnings, this block's height is bound to a model value. Its height is
                // therefore whatever TotalDetalheDescontos supplies, not what the content
                // measures.
                deductionsLayout.SetBinding(VisualElement.HeightRequestProperty, new Binding("TotalDetalheDescontos"));

                var deductionsTitleLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 10, 0, 0)
                };
                deductionsTitleLayout.Children.Add(new Label
                {
                    AutomationId = "lblDesconto",
                    Text = "DESCONTOS",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0, 5, 0, 0),
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                deductionsTitleLayout.Children.Add(new Label
                {
                    Text = "R$",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0, 5, 55, 0),
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                deductionsLayout.Children.Add(deductionsTitleLayout);

                // Built the same way as the earnings grid, but fed from the deductions list.
                var deductionsGrid = new DynamicGridView { Margin = new Thickness(10, 5, 0, 0) };
                deductionsGrid.SetBinding(DynamicGridView.DynamicRowsProperty, new Binding("ListaDescontosDescValor"));
                deductionsGrid.SetValue(DynamicGridView.CorLabelProperty, "CorVerdeEscuroTituloBotao");
                deductionsLayout.Children.Add(deductionsGrid);

                var deductionsTotalLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 5, 0, 10)
                };
                deductionsTotalLayout.Children.Add(new Label
                {
                    Text = "Total",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = (double)FindResource("Fonte16"),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                var lblTotalDescontos = new Label
                {
                    AutomationId = "lblTotalDescontos",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = (double)FindResource("Fonte16"),
                    Margin = new Thickness(0, 0, 30, 0),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                };
                // Shows the deductions total as the model formats it, the same way as the earnings
                // total.
                lblTotalDescontos.SetBinding(Label.TextProperty, new Binding("VlrTotalDescontosFormatado"));
                deductionsTotalLayout.Children.Add(lblTotalDescontos);
                deductionsLayout.Children.Add(deductionsTotalLayout);
                mainLayout.Children.Add(deductionsLayout);

                // Social security benefits
                var benefitsLayout = new StackLayout { BackgroundColor = (Color)FindResource("CorVerdeClaroBackground") };
                benefitsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleInformativa"));
                // Like deductions, the height comes from a model value rather than from measuring
                // the content.
                benefitsLayout.SetBinding(VisualElement.HeightRequestProperty, new Binding("TotalDetalheInformativa"));

                var benefitsTitleLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 10, 0, 0)
                };
                benefitsTitleLayout.Children.Add(new Label
                {
                    AutomationId = "lblInformativa",
                    Text = "BENEFÍCIOS INSS",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0, 5, 0, 0),
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                benefitsTitleLayout.Children.Add(new Label
                {
                    Text = "R$",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0, 5, 55, 0),
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                benefitsLayout.Children.Add(benefitsTitleLayout);

                var benefitsGrid = new DynamicGridView { Margin = new Thickness(10, 5, 0, 0) };
                // The rows come from the item's INSS benefits list.
                benefitsGrid.SetBinding(DynamicGridView.DynamicRowsProperty, new Binding("ListaInformativaDescValor"));
                benefitsGrid.SetValue(DynamicGridView.CorLabelProperty, "CorVerdeEscuroTituloBotao");
                benefitsLayout.Children.Add(benefitsGrid);

                var benefitsTotalLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 5, 0, 10)
                };
                // This total row uses Fonte15, while the other total rows use Fonte16.
                benefitsTotalLayout.Children.Add(new Label
                {
                    Text = "Total de Benefícios INSS",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = (double)FindResource("Fonte15"),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                var lblTotalInformativa = new Label
                {
                    AutomationId = "lblTotalInformativa",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = (double)FindResource("Fonte15"),
                    Margin = new Thickness(0, 0, 30, 0),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                };
                // Shows the benefits total as the model formats it, with no converter added here.
                lblTotalInformativa.SetBinding(Label.TextProperty, new Binding("VlrTotalInformativaFormatado"));
                benefitsTotalLayout.Children.Add(lblTotalInformativa);
                benefitsLayout.Children.Add(benefitsTotalLayout);
                mainLayout.Children.Add(benefitsLayout);

                // Net value
                var netLayout = new StackLayout
                {
                    BackgroundColor = (Color)FindResource("CorFundoVerdeLista"),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 5, 0, 0)
                };
                // The net row has no visibility binding, so it stays on screen even when all three
                // sections above are hidden.
                netLayout.Children.Add(new Label
                {
                    Text = "Valor Líquido",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = (double)FindResource("Fonte16"),
                    Margin = new Thickness(10, 0, 0, 0),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                });
                var lblVlrLiquido = new Label
                {
                    AutomationId = "lblVlrLiquido",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = (double)FindResource("Fonte16"),
                    Margin = new Thickness(0, 0, 30, 0),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)FindResource("CorVerdeEscuroTituloBotao")
                };
                // The net value is taken from the model already formatted; nothing here computes
                // it from the three totals.
                lblVlrLiquido.SetBinding(Label.TextProperty, new Binding("VlrTotalLiquidoFormatado"));
                netLayout.Children.Add(lblVlrLiquido);
                mainLayout.Children.Add(netLayout);

                // Only these five labels are registered, after the whole tree is built; no other
                // control on the card can be found by name in this scope.
                RegisterName(nameScope, "lblEmpregado", lblEmpregado);
                RegisterName(nameScope, "lblTotalVencimentos", lblTotalVencimentos);
                RegisterName(nameScope, "lblTotalDescontos", lblTotalDescontos);
                RegisterName(nameScope, "lblTotalInformativa", lblTotalInformativa);
                RegisterName(nameScope, "lblVlrLiquido", lblVlrLiquido);

                // The nesting is contentView > scrollView > mainLayout. The name scope is attached
                // to contentView, which is why contentView is the object returned.
                scrollView.Content = mainLayout;
                contentView.Content = scrollView;
                return contentView;
            }

            /// <summary>
            /// Registers the element under the name and also sets its StyleId to that name, but
            /// only when no StyleId was set before; an existing StyleId is kept.
            /// </summary>
            private static void RegisterName(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            /// <summary>
            /// Goes through parentValues in order and returns the first element found by name. A
            /// parent is skipped if it is not a BindableObject or has no name scope. Returns null
            /// when no parent knows the name.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    var scope = parent is BindableObject bindable ? NameScope.GetNameScope(bindable) : null;
                    var found = scope?.FindByName(name);
                    if (found != null)
                        return found;
                }
                return null;
            }

            /// <summary>
            /// Looks in the parents first, in parentValues order, and then in the application
            /// resources; the first match wins. For example, if Fonte24 is defined on both a parent
            /// and the application, the parent's value is used. Every match is passed through
            /// ValorPorPlataforma.Valor before it is returned.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Only VisualElement parents are searched (IResourcesProvider is internal to
                    // Xamarin.Forms); reading Resources creates an empty dictionary on a parent
                    // that has none.
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
                        return ValorPorPlataforma.Valor(value);
                }
                // The application resources are only checked when Application.Current exists;
                // otherwise the search falls straight through to the exception.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return ValorPorPlataforma.Valor(appValue);
                // A missing key stops the whole card from being built, instead of leaving a
                // control unstyled.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}

/*
 * Builds the main page in code: a non-cyclical carousel of employee cards over the view model's
 * Empregados, and a footer with an edit button. The page registers itself by name in its own scope
 * and holds the converter and indicator styles, so each card, built with the page as its only
 * parent, can find both.
 */
using eSocialEmpregador.Converters;
using PanCardView;
using PanCardView.Controls;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    public partial class TelaPrincipal : ContentPage
    {
        /// <summary>
        /// Always this page; it is the source for the edit button's EditarCommand binding.
        /// </summary>
        private TelaPrincipal TelaPrincipalPage;
        private IndicatorsControl IndicadorTrabalhador;
        /// <summary>
        /// Its CommandParameter binds ".", which passes the button's own BindingContext.
        /// </summary>
        private Button btnEditarFolha;

        /// <summary>
        /// Builds the page in code; the autowired view model supplies Title, Empregados, Visivel
        /// and CorBotaoEditar bindings.
        /// </summary>
        private void InitializeComponent()
        {
            TelaPrincipalPage = this;
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("TelaPrincipalPage", this);
            if (StyleId == null)
                StyleId = "TelaPrincipalPage";

            var recursos = new ResourceDictionary();
            recursos.Add("LimiteNavegacaoToColorConverter", new LimiteNavegacaoToColorConverter());

            var indicadorAtivo = new Style(typeof(Frame));
            indicadorAtivo.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = Application.Current.Resources["CorVerdeEscuroTituloBotao"]
            });
            recursos.Add("ActiveIndicator", indicadorAtivo);

            var indicadorInativo = new Style(typeof(Frame));
            indicadorInativo.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = Color.LightGray
            });
            recursos.Add("InactiveIndicator", indicadorInativo);

            Resources = recursos;

            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasBackButton(this, true);
            SetBinding(Page.TitleProperty, new Binding("Title"));

            var principal = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };
            RelativeLayout.SetWidthConstraint(principal, Constraint.RelativeToParent(pai => pai.Width));
            RelativeLayout.SetHeightConstraint(principal, Constraint.RelativeToParent(pai => pai.Height));

            var conteudoCartoes = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var carrossel = new PanCardView.CarouselView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsCyclical = false
            };
            carrossel.SetBinding(CardsView.ItemsSourceProperty, new Binding("Empregados"));
            carrossel.SetBinding(CardsView.SelectedIndexProperty, new Binding("EmpregadoSelecionado"));
            carrossel.ItemTemplate = new DataTemplate(CriarCartaoEmpregado);

            IndicadorTrabalhador = new IndicatorsControl
            {
                AutomationId = "IndicadorTrabalhador",
                IsEnabled = true,
                IsVisible = true,
                SelectedIndicatorStyle = indicadorAtivo,
                UnselectedIndicatorStyle = indicadorInativo
            };
            if (IndicadorTrabalhador.StyleId == null)
                IndicadorTrabalhador.StyleId = "IndicadorTrabalhador";

            carrossel.Children.Add(IndicadorTrabalhador);
            conteudoCartoes.Children.Add(carrossel);
            principal.Children.Add(conteudoCartoes);

            var rodape = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(0, 5, 0, -30)
            };
            rodape.SetBinding(VisualElement.IsVisibleProperty, new Binding("Visivel"));

            var grade = new Grid();
            grade.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            grade.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grade.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            grade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            grade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });

            var areaBotao = new StackLayout
            {
                HeightRequest = 80,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(40, 0, 40, 0)
            };
            Grid.SetColumn(areaBotao, 1);
            Grid.SetRow(areaBotao, 1);

            btnEditarFolha = new Button
            {
                Text = "Editar",
                AutomationId = "btnEditarFolha",
                TextColor = Color.White,
                FontSize = (OnPlatform<double>)Application.Current.Resources["Fonte15"],
                BorderRadius = 10
            };
            if (btnEditarFolha.StyleId == null)
                btnEditarFolha.StyleId = "btnEditarFolha";
            btnEditarFolha.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CorBotaoEditar"));
            btnEditarFolha.SetBinding(Button.CommandProperty, new Binding("BindingContext.EditarCommand", source: TelaPrincipalPage));
            btnEditarFolha.SetBinding(Button.CommandParameterProperty, new Binding("."));

            areaBotao.Children.Add(btnEditarFolha);
            grade.Children.Add(areaBotao);
            rodape.Children.Add(grade);
            principal.Children.Add(rodape);

            Content = principal;
        }

        /// <summary>
        /// Builds one employee card; the page is the template's ancestor, so the card finds the
        /// page's resources and, through its name scope, the page itself.
        /// </summary>
        private object CriarCartaoEmpregado()
        {
            // Each card gets a fresh builder.
            return new ModeloCartaoEmpregado { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class ModeloCartaoEmpregado
        {
            /// <summary>
            /// The ancestors of the card, nearest first.
            /// </summary>
            internal object[] parentValues;
        }
    }
}

/*
 * Builds the vacation-programming list page in code rather than from XAML. The page's own
 * InitializeComponent turns on Prism view-model autowiring and binds every header line, the
 * "Programar Férias" button and the ListView to view-model properties. The ListView's cards come
 * from the partial class's cell template. Header info lines are assembled from the static span
 * helpers at the end.
 */
using Prism;
using Prism.Ioc;
using Prism.Mvvm;
using eSocialEmpregador.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Xamarin.Essentials;
using Plugin.Share.Abstractions;
using Plugin.Share;

namespace eSocialEmpregador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelaListaProgramacoesFerias : ContentPage
    {
        /// <summary>
        /// Holds no reference here; the view model is attached by Prism's ViewModelLocator
        /// autowiring, so bindings resolve against that instance, not this field.
        /// </summary>
        TelaListaProgramacoesFeriasViewModel telaListaProgramacoesFeriasViewModel;
        private TelaListaProgramacoesFerias TelaListaProgramacoesFeriasPage;
        private Label lblMesFolha;
        private Label lblProgramarFerias;
        private Label lblFeriasProgramadas;
        private ListView lvFolha;

        public TelaListaProgramacoesFerias()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Title is set here on every appearance, even though InitializeComponent already bound
            // it to the view model's Title.
            this.Title = "Férias";

            base.OnAppearing();
        }

        /// <summary>
        /// Hides the XAML-generated initializer and builds the whole page in code; every binding
        /// path must match a view model property name or it silently shows nothing.
        /// </summary>
        private void InitializeComponent()
        {
            TelaListaProgramacoesFeriasPage = this;
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasBackButton(this, true);
            this.SetBinding(TitleProperty, "Title");

            var corTitulo = Recurso<Color>("CorVerdeEscuroTituloBotao");
            var fonte14 = Recurso<double>("Fonte14");
            var fonte18 = Recurso<double>("Fonte18");

            var layoutRaiz = new RelativeLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var imagemFundo = new FFImageLoading.Forms.CachedImage
            {
                DownsampleToViewSize = true,
                Source = ImageSource.FromFile("fundoGradient.png"),
                Aspect = Aspect.AspectFill
            };
            layoutRaiz.Children.Add(imagemFundo,
                widthConstraint: Constraint.RelativeToParent(pai => pai.Width),
                heightConstraint: Constraint.RelativeToParent(pai => pai.Height));

            lblMesFolha = new Label
            {
                AutomationId = "lblMesFolha",
                TextColor = corTitulo,
                FontSize = Recurso<double>("Fonte22"),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblMesFolha.SetBinding(Label.TextProperty, "NomeTrabalhador");

            var layoutTitulo = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0, 15, 0, 15),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { lblMesFolha }
            };

            var linhaPeriodo = CriarLinhaInformacao(
                CriarSpan("Período aquisitivo ", fonte14, corTitulo),
                CriarSpanVinculado("DataInicialPeriodoAquisitivo", fonte14, corTitulo),
                CriarSpan(" a ", fonte14, corTitulo),
                CriarSpanVinculado("DataFinalPeriodoAquisitivo", fonte14, corTitulo));

            var linhaDias = CriarLinhaInformacao(
                CriarSpan("Dias disponíveis para programação: ", fonte14, corTitulo),
                CriarSpanVinculado("QuantidadeDiasDisponiveis", fonte14, corTitulo),
                CriarSpanVinculado("LblDiasDisponiveisProgramacao", fonte14, corTitulo));

            var linhaPrazo = CriarLinhaInformacao(
                CriarSpan("As férias devem ser usufruídas até ", fonte14, corTitulo),
                CriarSpanVinculado("DataFinalUsufruir", fonte14, corTitulo));

            lblProgramarFerias = new Label
            {
                AutomationId = "lblProgramarFerias",
                VerticalOptions = LayoutOptions.Center,
                Text = "Programar Férias",
                FontAttributes = FontAttributes.Bold,
                FontSize = fonte18,
                TextColor = corTitulo
            };

            var layoutTextoBotao = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(25, 10, 0, 10),
                Children = { lblProgramarFerias }
            };

            var imagemSeta = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 10, 20, 10),
                Source = new FontImageSource
                {
                    Glyph = "\uF061",
                    Color = Color.White,
                    FontFamily = Recurso<string>("FontAwesome"),
                    Size = 18
                }
            };

            var layoutSeta = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                BackgroundColor = corTitulo,
                Children = { imagemSeta }
            };

            var gradeBotao = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 70,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(50) }
                }
            };
            gradeBotao.Children.Add(layoutTextoBotao, 0, 0);
            gradeBotao.Children.Add(layoutSeta, 1, 0);

            var conteudoBotao = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = { gradeBotao }
            };

            var tapProgramar = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapProgramar.SetBinding(TapGestureRecognizer.CommandProperty, "ProgramarFeriasCommand");

            var frameProgramar = new Frame
            {
                Padding = new Thickness(10, 0, 0, 0),
                CornerRadius = 0,
                HasShadow = true,
                BackgroundColor = corTitulo,
                IsClippedToBounds = true,
                BorderColor = Recurso<Color>("CorLightGray"),
                Margin = new Thickness(15, 0, 15, 20),
                Content = conteudoBotao
            };
            frameProgramar.GestureRecognizers.Add(tapProgramar);

            var layoutBotao = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 0, 10, 0),
                Children = { frameProgramar }
            };
            layoutBotao.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleBotaoProgramar");

            lblFeriasProgramadas = new Label
            {
                Margin = new Thickness(0, 0, 0, 5),
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "lblFeriasProgramadas",
                VerticalOptions = LayoutOptions.Center,
                Text = "Férias Programadas",
                FontAttributes = FontAttributes.Bold,
                FontSize = fonte18,
                TextColor = corTitulo
            };
            lblFeriasProgramadas.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleLabelFeriasProgramadas");

            var cabecalhoLista = new StackLayout
            {
                Children = { linhaPeriodo, linhaDias, linhaPrazo, layoutBotao, lblFeriasProgramadas }
            };

            lvFolha = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                AutomationId = "lvFolha",
                IsVisible = true,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                SelectionMode = ListViewSelectionMode.None,
                Header = cabecalhoLista,
                ItemTemplate = new DataTemplate(CriarCelulaProgramacaoFerias)
            };
            lvFolha.SetBinding(ListView.ItemsSourceProperty, "ListaPeriodoFerias");

            var layoutLista = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 0, 10, 0),
                Children = { lvFolha }
            };

            var layoutConteudo = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Children = { layoutTitulo, layoutLista }
            };

            var layoutPrincipal = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                Children = { layoutConteudo }
            };
            layoutRaiz.Children.Add(layoutPrincipal,
                widthConstraint: Constraint.RelativeToParent(pai => pai.Width),
                heightConstraint: Constraint.RelativeToParent(pai => pai.Height));

            // Added through Layout<View>: RelativeLayout's own Add(view) is ambiguous between its
            // constraint overloads, and the view already carries its constraints.
            ((Layout<View>)layoutRaiz).Children.Add(new ActivityIndicatorView());

            Content = layoutRaiz;
        }

        /// <summary>
        /// Fixed text in regular weight, in contrast to the bold bound spans.
        /// </summary>
        private static Span CriarSpan(string texto, double tamanho, Color cor)
        {
            return new Span { Text = texto, FontSize = tamanho, TextColor = cor };
        }

        private static Span CriarSpanVinculado(string caminho, double tamanho, Color cor)
        {
            // Only bound values are bold, so dates and counts stand out from the fixed text.
            var span = new Span { FontSize = tamanho, TextColor = cor, FontAttributes = FontAttributes.Bold };
            // With no source given, the path resolves against the BindingContext the span
            // inherits, which is the autowired view model.
            span.SetBinding(Span.TextProperty, caminho);
            return span;
        }

        /// <summary>
        /// Spans are added in argument order, so ("Período aquisitivo ", start, " a ", end) reads
        /// as one sentence on a single left-aligned label.
        /// </summary>
        private static StackLayout CriarLinhaInformacao(params Span[] spans)
        {
            var texto = new FormattedString();
            foreach (var span in spans)
                texto.Spans.Add(span);

            var label = new Label
            {
                LineHeight = 1.1,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FormattedText = texto
            };

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(15, 0, 0, 10),
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent,
                Children = { label }
            };
        }
    }
}

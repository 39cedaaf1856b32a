/*
 * Builds the payroll page in code. InitializeComponent sets up the page's resources and name
 * scope, then lays out the month navigation, the worker list and the footer with totals and
 * actions. Each control binds to a property or command of the auto-wired view model. The list's
 * template calls CarregarModeloItemFolha, which gives the page to ModeloItemFolha as its ancestor,
 * so every cell can resolve resources and find the page by name.
 */
using eSocialEmpregador.Converters;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace eSocialEmpregador.Views
{
    public partial class TelaFolhaPagamento : ContentPage
    {
        /// <summary>
        /// Holds this page so the next-month arrow's color binding can use it as its source.
        /// </summary>
        private TelaFolhaPagamento TelaFolhaPagamentoPage;
        private Label lblMesFolha;
        private Label lblAnoFolha;
        private Label lblIconeSituacaoFolhaOk;
        private Label lblIconeSituacaoFolhaExclamacao;
        private Label lblSituacaoFolha;
        private ListView lvFolha;
        private Label lblTotalLiquido;
        private Label lblTotalRescisao;
        private Button btnValoresPagos;
        private Button btnEncerrarFolhaEmitirDAE;
        private Button btnReabrirFolha1;

        public TelaFolhaPagamento()
        {
            InitializeComponent();
        }

        private static T ObterRecurso<T>(string chave)
        {
            // A missing key throws here, so every key read below must exist in the application
            // resources.
            var valor = Application.Current.Resources[chave];
            // Resources defined per platform are stored as OnPlatform<T>, which a plain cast to T
            // rejects. Its implicit conversion instead picks the value for the running platform.
            if (valor is OnPlatform<T> valorPorPlataforma)
                return valorPorPlataforma;
            return (T)valor;
        }

        /// <summary>
        /// Builds one list cell; the page is the template's ancestor, so the cell finds the page's
        /// resources and, through its name scope, the page itself.
        /// </summary>
        private object CarregarModeloItemFolha()
        {
            return new ModeloItemFolha { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class ModeloItemFolha
        {
            /// <summary>
            /// The ancestors of the cell, nearest first.
            /// </summary>
            internal object[] parentValues;
        }

        /// <summary>
        /// The page registers itself in its own name scope, and each cell's ObterReferencia finds
        /// "TelaFolhaPagamentoPage" there.
        /// </summary>
        private void InitializeComponent()
        {
            var conversorLimiteNavegacao = new LimiteNavegacaoToColorConverter();
            Resources = new ResourceDictionary();
            Resources.Add("LimiteNavegacaoToColorConverter", conversorLimiteNavegacao);
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            SetBinding(TitleProperty, new Binding("Title"));
            TelaFolhaPagamentoPage = this;
            INameScope escopo = new NameScope();
            NameScope.SetNameScope(this, escopo);
            escopo.RegisterName("TelaFolhaPagamentoPage", this);

            var layoutPrincipal = new RelativeLayout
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
            RelativeLayout.SetWidthConstraint(imagemFundo, Constraint.RelativeToParent(pai => pai.Width));
            RelativeLayout.SetHeightConstraint(imagemFundo, Constraint.RelativeToParent(pai => pai.Height));
            // Added through Layout<View>: RelativeLayout's own Add(view) is ambiguous between its
            // constraint overloads, and the views already carry their constraints.
            ((Layout<View>)layoutPrincipal).Children.Add(imagemFundo);

            var conteudo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent
            };
            RelativeLayout.SetWidthConstraint(conteudo, Constraint.RelativeToParent(pai => pai.Width));
            RelativeLayout.SetHeightConstraint(conteudo, Constraint.RelativeToParent(pai => pai.Height));

            var corpo = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0)
            };

            // Cabeçalho: navegação entre competências e situação da folha
            var cabecalho = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0, 15, 0, 20)
            };

            var navegacao = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };

            var areaAnterior = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                WidthRequest = 30,
                HeightRequest = 20,
                Padding = new Thickness(0, 0, 1, 0)
            };
            var toqueAnterior = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toqueAnterior.SetBinding(TapGestureRecognizer.CommandProperty, "CompetenciaAnteriorCommand");
            areaAnterior.GestureRecognizers.Add(toqueAnterior);
            var imagemAnterior = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var iconeAnterior = new FontImageSource
            {
                Glyph = "\uF104",
                Color = ObterRecurso<Color>("CorVerdeEscuroTituloBotao"),
                FontFamily = ObterRecurso<string>("FontAwesome"),
                Size = ObterRecurso<double>("Fonte24")
            };
            imagemAnterior.Source = iconeAnterior;
            areaAnterior.Children.Add(imagemAnterior);
            navegacao.Children.Add(areaAnterior);

            lblMesFolha = new Label
            {
                AutomationId = "lblMesFolha",
                TextColor = ObterRecurso<Color>("CorVerdeEscuroTituloBotao"),
                FontSize = ObterRecurso<double>("Fonte22"),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblMesFolha.SetBinding(Label.TextProperty, "MesFolhaExtensoFormatado");
            navegacao.Children.Add(lblMesFolha);

            var separador = new Label
            {
                Text = "|",
                TextColor = ObterRecurso<Color>("CorVerdeEscuroTituloBotao"),
                FontSize = ObterRecurso<double>("Fonte18"),
                VerticalTextAlignment = TextAlignment.Center
            };
            navegacao.Children.Add(separador);

            lblAnoFolha = new Label
            {
                AutomationId = "lblAnoFolha",
                TextColor = ObterRecurso<Color>("CorVerdeEscuroTituloBotao"),
                FontSize = ObterRecurso<double>("Fonte18"),
                VerticalTextAlignment = TextAlignment.Center
            };
            lblAnoFolha.SetBinding(Label.TextProperty, "AnoFolhaFormatado");
            navegacao.Children.Add(lblAnoFolha);

            var areaProxima = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                WidthRequest = 30,
                HeightRequest = 20,
                Padding = new Thickness(1, 0, 0, 0)
            };
            var toqueProxima = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toqueProxima.SetBinding(TapGestureRecognizer.CommandProperty, "ProximaCompetenciaCommand");
            areaProxima.GestureRecognizers.Add(toqueProxima);
            var imagemProxima = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            var iconeProxima = new FontImageSource
            {
                Glyph = "\uF105",
                FontFamily = ObterRecurso<string>("FontAwesome"),
                Size = ObterRecurso<double>("Fonte24")
            };
            iconeProxima.SetBinding(FontImageSource.ColorProperty,
                new Binding("BindingContext.IsEnableProximaCompetencia", converter: conversorLimiteNavegacao, source: TelaFolhaPagamentoPage));
            imagemProxima.Source = iconeProxima;
            areaProxima.Children.Add(imagemProxima);
            navegacao.Children.Add(areaProxima);
            cabecalho.Children.Add(navegacao);

            var situacao = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            lblIconeSituacaoFolhaOk = new Label
            {
                AutomationId = "lblIconeSituacaoFolhaOk",
                FontFamily = ObterRecurso<string>("FontAwesome"),
                Text = "\uF058",
                HorizontalOptions = LayoutOptions.Center,
                FontSize = ObterRecurso<double>("Fonte14"),
                FontAttributes = FontAttributes.Bold
            };
            lblIconeSituacaoFolhaOk.SetBinding(IsVisibleProperty, "ExibirIconeOk");
            lblIconeSituacaoFolhaOk.SetBinding(Label.TextColorProperty, "CorAlertaSituacaoFolha");
            situacao.Children.Add(lblIconeSituacaoFolhaOk);

            lblIconeSituacaoFolhaExclamacao = new Label
            {
                AutomationId = "lblIconeSituacaoFolhaExclamacao",
                FontFamily = ObterRecurso<string>("FontAwesome"),
                Text = "\uF06A",
                HorizontalOptions = LayoutOptions.Center,
                FontSize = ObterRecurso<double>("Fonte14"),
                FontAttributes = FontAttributes.Bold
            };
            lblIconeSituacaoFolhaExclamacao.SetBinding(IsVisibleProperty, "ExibirIconeExclamacao");
            lblIconeSituacaoFolhaExclamacao.SetBinding(Label.TextColorProperty, "CorAlertaSituacaoFolha");
            situacao.Children.Add(lblIconeSituacaoFolhaExclamacao);

            lblSituacaoFolha = new Label
            {
                AutomationId = "lblSituacaoFolha",
                HorizontalOptions = LayoutOptions.Center,
                FontSize = ObterRecurso<double>("Fonte14"),
                FontAttributes = FontAttributes.Bold
            };
            lblSituacaoFolha.SetBinding(Label.TextProperty, "DescSituacaoFolha");
            lblSituacaoFolha.SetBinding(Label.TextColorProperty, "CorSituacaoFolha");
            situacao.Children.Add(lblSituacaoFolha);
            cabecalho.Children.Add(situacao);
            corpo.Children.Add(cabecalho);

            // Lista de trabalhadores da folha
            var areaLista = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 0, 10, 0)
            };

            var areaMensagem = new StackLayout { Margin = new Thickness(30, 0, 30, 0) };
            var mensagemInformativa = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ObterRecurso<Color>("CorVermelhoTextoAlerta"),
                FontSize = ObterRecurso<double>("Fonte14")
            };
            mensagemInformativa.SetBinding(Label.TextProperty, "Msg_Informativa");
            mensagemInformativa.SetBinding(IsVisibleProperty, "Exibir_Msg_Informativa");
            areaMensagem.Children.Add(mensagemInformativa);
            areaLista.Children.Add(areaMensagem);

            lvFolha = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                AutomationId = "lvFolha",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                SelectionMode = ListViewSelectionMode.None
            };
            lvFolha.SetBinding(IsVisibleProperty, "Visivel");
            lvFolha.SetBinding(ListView.ItemsSourceProperty, "ListaTrabalhadoresFolha");
            lvFolha.ItemTemplate = new DataTemplate(CarregarModeloItemFolha);
            areaLista.Children.Add(lvFolha);
            corpo.Children.Add(areaLista);

            // Rodapé: totais e ações da folha
            var rodape = new StackLayout
            {
                BackgroundColor = Color.White,
                HeightRequest = new OnPlatform<double> { iOS = 120d, Android = 140d },
                Padding = new OnPlatform<Thickness> { iOS = new Thickness(0, 10, 0, 0), Android = new Thickness(0, 10, 0, 0) }
            };
            rodape.SetBinding(IsVisibleProperty, "Visivel");

            var areaTotalLiquido = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            var tituloTotalLiquido = new Label
            {
                Text = "TOTAL LÍQUIDO",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = ObterRecurso<Color>("CorVerdeEscuroTituloBotao"),
                FontSize = ObterRecurso<double>("Fonte13")
            };
            areaTotalLiquido.Children.Add(tituloTotalLiquido);
            lblTotalLiquido = new Label
            {
                AutomationId = "lblTotalLiquido",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = ObterRecurso<Color>("CorVerdeEscuroTituloBotao"),
                FontSize = ObterRecurso<double>("Fonte14"),
                FontAttributes = FontAttributes.Bold
            };
            lblTotalLiquido.SetBinding(Label.TextProperty, "TotalLiquidoFormatado");
            areaTotalLiquido.Children.Add(lblTotalLiquido);
            rodape.Children.Add(areaTotalLiquido);

            var areaTotalRescisao = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            var tituloTotalRescisao = new Label
            {
                Text = "TOTAL RESCISÃO",
                TextColor = ObterRecurso<Color>("CorVermelhoTextoAlerta"),
                FontSize = ObterRecurso<double>("Fonte10")
            };
            tituloTotalRescisao.SetBinding(IsVisibleProperty, "HabilitaTotalRescisao");
            areaTotalRescisao.Children.Add(tituloTotalRescisao);
            lblTotalRescisao = new Label
            {
                AutomationId = "lblTotalRescisao",
                TextColor = ObterRecurso<Color>("CorVermelhoTextoAlerta"),
                FontSize = ObterRecurso<double>("Fonte11"),
                FontAttributes = FontAttributes.Bold
            };
            lblTotalRescisao.SetBinding(IsVisibleProperty, "HabilitaTotalRescisao");
            lblTotalRescisao.SetBinding(Label.TextProperty, "TotalRescisaoFormatado");
            areaTotalRescisao.Children.Add(lblTotalRescisao);
            rodape.Children.Add(areaTotalRescisao);

            var gradeBotoes = new Grid
            {
                Padding = new OnPlatform<Thickness> { iOS = new Thickness(5, 0, 5, 0) }
            };
            gradeBotoes.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            gradeBotoes.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            gradeBotoes.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            gradeBotoes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            gradeBotoes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gradeBotoes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var colunaReabrir = new ColumnDefinition();
            colunaReabrir.SetBinding(ColumnDefinition.WidthProperty, "LarguraColunaReabrirFolha");
            gradeBotoes.ColumnDefinitions.Add(colunaReabrir);
            gradeBotoes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });

            var areaValoresPagos = new StackLayout
            {
                HeightRequest = 80,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(areaValoresPagos, 1);
            Grid.SetRow(areaValoresPagos, 1);
            var toqueValoresPagos = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toqueValoresPagos.SetBinding(TapGestureRecognizer.CommandProperty, "ExibirValoresPagosCommand");
            areaValoresPagos.GestureRecognizers.Add(toqueValoresPagos);
            btnValoresPagos = new Button
            {
                Text = "Ver pagamentos",
                AutomationId = "btnValoresPagos",
                BackgroundColor = ObterRecurso<Color>("CorVerdeEscuroTituloBotao"),
                TextColor = Color.White,
                FontSize = ObterRecurso<double>("Fonte15"),
                BorderRadius = 8
            };
            btnValoresPagos.SetBinding(Button.CommandProperty, "ExibirValoresPagosCommand");
            areaValoresPagos.Children.Add(btnValoresPagos);
            gradeBotoes.Children.Add(areaValoresPagos);

            var areaEncerrar = new StackLayout
            {
                HeightRequest = 80,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(areaEncerrar, 2);
            Grid.SetRow(areaEncerrar, 1);
            var toqueEncerrar = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toqueEncerrar.SetBinding(TapGestureRecognizer.CommandProperty, "EncerrarCommand");
            areaEncerrar.GestureRecognizers.Add(toqueEncerrar);
            btnEncerrarFolhaEmitirDAE = new Button
            {
                AutomationId = "btnEncerrarFolhaEmitirDAE",
                BackgroundColor = ObterRecurso<Color>("CorVerdeEscuroTituloBotao"),
                TextColor = Color.White,
                FontSize = ObterRecurso<double>("Fonte15"),
                BorderRadius = 8
            };
            btnEncerrarFolhaEmitirDAE.SetBinding(Button.TextProperty, "TextoBotaoEncerrar");
            btnEncerrarFolhaEmitirDAE.SetBinding(Button.CommandProperty, "EncerrarCommand");
            areaEncerrar.Children.Add(btnEncerrarFolhaEmitirDAE);
            gradeBotoes.Children.Add(areaEncerrar);

            var areaReabrir = new StackLayout
            {
                HeightRequest = 80,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(areaReabrir, 3);
            Grid.SetRow(areaReabrir, 1);
            areaReabrir.SetBinding(IsVisibleProperty, "ExibirFolhaEncerrada");
            var toqueReabrir = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toqueReabrir.SetBinding(TapGestureRecognizer.CommandProperty, "ReabrirCommand");
            areaReabrir.GestureRecognizers.Add(toqueReabrir);
            btnReabrirFolha1 = new Button
            {
                Text = "Reabrir folha",
                AutomationId = "btnReabrirFolha1",
                BackgroundColor = ObterRecurso<Color>("CorVerdeEscuroTituloBotao"),
                TextColor = Color.White,
                FontSize = ObterRecurso<double>("Fonte15"),
                BorderRadius = 8,
                HeightRequest = new OnPlatform<double> { iOS = 44d, Android = 58d }
            };
            btnReabrirFolha1.SetBinding(Button.CommandProperty, "ReabrirCommand");
            areaReabrir.Children.Add(btnReabrirFolha1);
            gradeBotoes.Children.Add(areaReabrir);

            rodape.Children.Add(gradeBotoes);
            corpo.Children.Add(rodape);
            conteudo.Children.Add(corpo);
            ((Layout<View>)layoutPrincipal).Children.Add(conteudo);

            ((Layout<View>)layoutPrincipal).Children.Add(new ActivityIndicatorView());

            Content = layoutPrincipal;
        }
    }
}

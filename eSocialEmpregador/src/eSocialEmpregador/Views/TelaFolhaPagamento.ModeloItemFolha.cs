/*
 * Builds, in code, the list cell for one payroll entry on the payroll page: a framed card holding
 * the employee name, an icon, a grid of values, an alert line and a receipt button.
 * LoadDataTemplate creates a ViewCell with its own NameScope and looks up the page element by
 * name. Page commands bind with that page as the source, while item fields bind to the cell's own
 * binding context. Colors, fonts and sizes come from ObterRecurso, which checks the resources in
 * parentValues before the application resources and throws when a key is absent. PorPlataforma
 * chooses between the Android and iOS values.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace eSocialEmpregador.Views
{
    public partial class TelaFolhaPagamento : ContentPage
    {
        private sealed partial class ModeloItemFolha
        {
            /// <summary>
            /// Each call builds a new cell tree with a new name scope, so no controls or registered
            /// names are shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var celula = new ViewCell();
                var escopo = new NameScope();
                // Attaching the scope to the cell lets the names registered below
                // (lblNomeEmpregado, btnEmitirRecibo) be resolved by FindByName on this cell.
                NameScope.SetNameScope(celula, escopo);

                // Nothing is registered in the new scope yet, so the page can only be found in the
                // scopes of parentValues. If no scope holds the name, an InvalidOperationException
                // aborts building the cell.
                var pagina = ObterReferencia(escopo, "TelaFolhaPagamentoPage");

                var quadro = new Frame
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    CornerRadius = 0f,
                    HasShadow = true,
                    BackgroundColor = (Color)ObterRecurso("CorVerdeEscuroTituloBotao"),
                    IsClippedToBounds = true,
                    BorderColor = Color.Transparent
                };
                // Both platform arguments are the same color, so Android and iOS get CorLightGray.
                // Any other platform gets default(Color) from PorPlataforma.
                quadro.SetValue(Frame.OutlineColorProperty, PorPlataforma(
                    (Color)ObterRecurso("CorLightGray"),
                    (Color)ObterRecurso("CorLightGray")));
                // On a platform other than Android or iOS, PorPlataforma returns
                // default(Thickness), so the card has a margin of zero on every side instead of
                // 15/0/15/20.
                quadro.Margin = PorPlataforma(new Thickness(15, 0, 15, 20), new Thickness(15, 0, 15, 20));

                var toque = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command path is resolved against the page, because the cell's own binding
                // context is the row item. The "." parameter passes that item itself, so the
                // command receives the row that was tapped.
                toque.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExibirDetalhesFolhaCommand", source: pagina));
                toque.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                quadro.GestureRecognizers.Add(toque);

                var conteudo = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(25, 5, 0, 20),
                    Spacing = 0,
                    Margin = PorPlataforma(new Thickness(10, 0, 0, 0), new Thickness(10, 0, 0, 0))
                };

                var cabecalho = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 0, 5, 0)
                };

                var lblNomeEmpregado = new Label
                {
                    AutomationId = "lblNomeEmpregado",
                    StyleId = "lblNomeEmpregado",
                    Margin = new Thickness(0, 10, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = (double)ObterRecurso("Fonte18"),
                    TextColor = (Color)ObterRecurso("CorVerdeEscuroTituloBotao")
                };
                ((INameScope)escopo).RegisterName("lblNomeEmpregado", lblNomeEmpregado);
                // Bindings without a source resolve against the row item that the list view sets
                // as the cell's BindingContext.
                lblNomeEmpregado.SetBinding(Label.TextProperty, new Binding("NomeEmpregadoFormatado"));
                cabecalho.Children.Add(lblNomeEmpregado);

                var imagemDesligado = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 10, 10, 0),
                    Source = new FontImageSource
                    {
                        Glyph = "\uf061",
                        Color = (Color)ObterRecurso("CorVerdeEscuroTituloBotao"),
                        FontFamily = (string)ObterRecurso("FontAwesome"),
                        Size = 15
                    }
                };
                // Visibility follows the item's VisivelEmpregadoDesligado. EndAndExpand places the
                // icon at the far end of the header row, opposite the name, which uses
                // StartAndExpand.
                imagemDesligado.SetBinding(VisualElement.IsVisibleProperty, new Binding("VisivelEmpregadoDesligado"));
                cabecalho.Children.Add(imagemDesligado);
                conteudo.Children.Add(cabecalho);

                var corpo = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.Transparent
                };

                var areaValores = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 10, 0, 0)
                };
                var gradeValores = new DynamicGridView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The grid's rows come from the item's ListaValLiqTesteDescValor. CorLabel is
                // given the resource key as a string, not a resolved Color, so ObterRecurso is not
                // used here.
                gradeValores.SetBinding(DynamicGridView.DynamicRowsProperty, new Binding("ListaValLiqTesteDescValor"));
                gradeValores.SetValue(DynamicGridView.CorLabelProperty, "CorVerdeEscuroTituloBotao");
                areaValores.Children.Add(gradeValores);
                corpo.Children.Add(areaValores);

                var areaSituacao = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // The container and the icon inside it are bound to the same
                // VisivelSituacaoEmpregado value, so both appear and disappear together.
                areaSituacao.SetBinding(VisualElement.IsVisibleProperty, new Binding("VisivelSituacaoEmpregado"));

                var imagemAlerta = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = new FontImageSource
                    {
                        Glyph = "\uf06a",
                        Color = (Color)ObterRecurso("CorVermelhoTextoAlerta"),
                        FontFamily = (string)ObterRecurso("FontAwesome"),
                        Size = 14
                    }
                };
                imagemAlerta.SetBinding(VisualElement.IsVisibleProperty, new Binding("VisivelSituacaoEmpregado"));
                areaSituacao.Children.Add(imagemAlerta);

                var textoSituacao = new DynamicLabelView();
                textoSituacao.SetBinding(DynamicLabelView.TextoProperty, new Binding("SituacaoEmpregadoFormatado"));
                // Cor is set directly to a resource key name as a string, the same way CorLabel is
                // set on the grid above.
                textoSituacao.Cor = "CorVermelhoTextoAlerta";
                areaSituacao.Children.Add(textoSituacao);
                corpo.Children.Add(areaSituacao);
                conteudo.Children.Add(corpo);

                var areaBotao = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 20, 0)
                };

                var btnEmitirRecibo = new Button
                {
                    Text = "Emitir recibo",
                    AutomationId = "btnEmitirRecibo",
                    StyleId = "btnEmitirRecibo",
                    BackgroundColor = (Color)ObterRecurso("CorVerdeClaroBotaoRecibo"),
                    TextColor = (Color)ObterRecurso("CorVerdeEscuroTituloBotao"),
                    FontSize = (double)ObterRecurso("Fonte14"),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                ((INameScope)escopo).RegisterName("btnEmitirRecibo", btnEmitirRecibo);
                btnEmitirRecibo.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExibirBotaoRecibo"));
                // The command follows the same pattern as the tap gesture on the card. It is read
                // from the page's BindingContext, and the row item is passed as the parameter.
                btnEmitirRecibo.SetBinding(Button.CommandProperty, new Binding("BindingContext.EmitirReciboCommand", source: pagina));
                btnEmitirRecibo.SetBinding(Button.CommandParameterProperty, new Binding("."));
                areaBotao.Children.Add(btnEmitirRecibo);
                conteudo.Children.Add(areaBotao);

                // The tree is attached only after all children exist: the content goes into the
                // frame, then the frame becomes the cell's view.
                quadro.Content = conteudo;
                celula.View = quadro;
                return celula;
            }

            /// <summary>
            /// Walks parentValues in order and returns from the first VisualElement whose Resources
            /// contain the key, so nearer entries override later ones. Otherwise it falls back to
            /// Application.Current.Resources. A found value passes through
            /// ValorPorPlataforma.Valor, and a key found in neither place throws. Callers cast the
            /// result directly, so a value of the wrong type fails at that cast.
            /// </summary>
            private object ObterRecurso(string chave)
            {
                foreach (var pai in parentValues)
                {
                    if (pai is VisualElement elemento && elemento.Resources != null && elemento.Resources.TryGetValue(chave, out var valor))
                        return ValorPorPlataforma.Valor(valor);
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(chave, out var valorAplicacao))
                    return ValorPorPlataforma.Valor(valorAplicacao);
                throw new InvalidOperationException("Recurso não encontrado: " + chave);
            }

            /// <summary>
            /// Searches the cell's own scope first, then the name scope of each BindableObject in
            /// parentValues in order. Objects without a scope are skipped by the null-conditional
            /// call. The first match wins, and no match throws.
            /// </summary>
            private object ObterReferencia(INameScope escopoLocal, string nome)
            {
                var local = escopoLocal.FindByName(nome);
                if (local != null)
                    return local;
                foreach (var pai in parentValues)
                {
                    if (pai is BindableObject objeto)
                    {
                        var encontrado = NameScope.GetNameScope(objeto)?.FindByName(nome);
                        if (encontrado != null)
                            return encontrado;
                    }
                }
                throw new InvalidOperationException("Referência não encontrada: " + nome);
            }

            /// <summary>
            /// Returns the first argument on Android and the second on iOS. Every other platform
            /// gets default(T): zero-valued structs such as Thickness, or null for reference types.
            /// </summary>
            private static T PorPlataforma<T>(T android, T ios)
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return android;
                    case Device.iOS:
                        return ios;
                    default:
                        return default(T);
                }
            }
        }
    }
}

/*
 * Builds, in code, the list cell for one vacation schedule entry. Every style value comes through
 * Recurso, which reads the page's resources first and falls back to the application's. Each call
 * to CriarCelulaProgramacaoFerias builds a new Frame holding a white vertical stack. Its rows are:
 * the period with a delete icon, the scheduled days, the sold days with the cash-allowance note,
 * the net amount, and a receipt button. Data labels bind to the list item that is the cell's
 * binding context. Commands bind through the page to its BindingContext, and the item itself is
 * passed as the command parameter.
 */
using eSocialEmpregador.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eSocialEmpregador.Views
{
    public partial class TelaListaProgramacoesFerias : ContentPage
    {
        /// <summary>
        /// Looks up a key and converts the result to T. The page dictionary is checked first; the
        /// application dictionary is used when the page has none or lacks the key. An
        /// OnPlatform&lt;T&gt; entry is turned into its value for the running platform by its
        /// implicit conversion. Any other value is cast directly, so asking with the wrong T throws
        /// InvalidCastException.
        /// </summary>
        private T Recurso<T>(string chave)
        {
            object valor;
            if (Resources == null || !Resources.TryGetValue(chave, out valor))
                valor = Application.Current.Resources[chave];
            if (valor is OnPlatform<T> valorPorPlataforma)
                return valorPorPlataforma;
            return (T)valor;
        }

        /// <summary>
        /// Returns a new bold Span each time, because a Span can belong to only one
        /// FormattedString. The size and color are read once here rather than linked as dynamic
        /// resources, so later resource changes do not restyle existing cells.
        /// </summary>
        private Span CriarSpanDestaque()
        {
            return new Span
            {
                FontSize = Recurso<double>("Fonte18"),
                TextColor = Recurso<Color>("CorVerdeEscuroTituloBotao"),
                FontAttributes = FontAttributes.Bold
            };
        }

        /// <summary>
        /// Creates the small detail label used across the cell. When nome is given it becomes both
        /// StyleId and AutomationId, so UI tests can find the label. Passing null, as the
        /// net-amount title does, leaves both unset.
        /// </summary>
        private Label CriarLabelDetalhe(string nome)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.None,
                FontSize = Recurso<double>("Fonte12"),
                TextColor = Recurso<Color>("CorVerdeEscuroTituloBotao")
            };
            if (nome != null)
            {
                label.StyleId = nome;
                label.AutomationId = nome;
            }
            return label;
        }

        /// <summary>
        /// Returns a fresh ViewCell on every call, so no views are shared between rows.
        /// </summary>
        private ViewCell CriarCelulaProgramacaoFerias()
        {
            var corTitulo = Recurso<Color>("CorVerdeEscuroTituloBotao");
            var corBorda = Recurso<Color>("CorLightGray");

            // The frame has zero padding and the title color as background. Because the content
            // below sits inside it with a 10-unit left margin on white, a 10-unit colored strip
            // shows along the cell's left edge.
            var frame = new Frame
            {
                Padding = new Thickness(0d, 0d, 0d, 0d),
                CornerRadius = 0f,
                HasShadow = true,
                BackgroundColor = corTitulo,
                IsClippedToBounds = true,
                BorderColor = Color.Transparent,
                Margin = new OnPlatform<Thickness>
                {
                    Android = new Thickness(15d, 0d, 15d, 20d),
                    iOS = new Thickness(15d, 0d, 15d, 20d)
                }
            };
            // The explicit cast resolves the OnPlatform value to a plain Color for the current
            // platform before SetValue stores it. Both platforms use the same gray.
            frame.SetValue(Frame.OutlineColorProperty, (Color)new OnPlatform<Color>
            {
                Android = corBorda,
                iOS = corBorda
            });

            var toqueDetalhes = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The path starts from this page because the cell's own context is the list item. The
            // command is looked up on the page's view model, while "." passes the item so the
            // handler knows which period was tapped.
            toqueDetalhes.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExibirDetalhesPeriodoFeriasCommand", source: this));
            toqueDetalhes.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            frame.GestureRecognizers.Add(toqueDetalhes);

            var conteudo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Padding = new Thickness(25d, 5d, 0d, 20d),
                Spacing = 0d,
                Margin = new OnPlatform<Thickness>
                {
                    Android = new Thickness(10d, 0d, 0d, 0d),
                    iOS = new Thickness(10d, 0d, 0d, 0d)
                }
            };

            // Período
            var linhaPeriodo = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 10d, 5d, 0d)
            };

            // The four spans share one style and compose "De <start> até <end>" from the item's
            // preformatted start and end texts.
            var spanDe = CriarSpanDestaque();
            spanDe.Text = "De ";
            var spanInicio = CriarSpanDestaque();
            spanInicio.SetBinding(Span.TextProperty, "DataInicioFormatada");
            var spanAte = CriarSpanDestaque();
            spanAte.Text = " até ";
            var spanFim = CriarSpanDestaque();
            spanFim.SetBinding(Span.TextProperty, "DataFimFormatada");

            var textoPeriodo = new FormattedString();
            textoPeriodo.Spans.Add(spanDe);
            textoPeriodo.Spans.Add(spanInicio);
            textoPeriodo.Spans.Add(spanAte);
            textoPeriodo.Spans.Add(spanFim);

            var lblPeriodo = new Label
            {
                LineHeight = 1.1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FormattedText = textoPeriodo
            };
            linhaPeriodo.Children.Add(lblPeriodo);

            var imgExcluir = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0d, 0d, 10d, 0d),
                Source = new FontImageSource
                {
                    Glyph = "\uF2ED",
                    Color = corTitulo,
                    FontFamily = Recurso<string>("FontAwesome"),
                    Size = 18d
                }
            };
            // The delete icon is shown only when the item's VisivelEmpregadoDesligado is true.
            // When it is hidden, its tap recognizer cannot fire.
            imgExcluir.SetBinding(VisualElement.IsVisibleProperty, "VisivelEmpregadoDesligado");

            var toqueExcluir = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Same page-context binding as the frame tap, so deletion runs on the view model with
            // the tapped item as parameter.
            toqueExcluir.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExcluirPeriodoFeriasCommand", source: this));
            toqueExcluir.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            imgExcluir.GestureRecognizers.Add(toqueExcluir);
            linhaPeriodo.Children.Add(imgExcluir);

            conteudo.Children.Add(linhaPeriodo);

            // Dias programados
            var linhaDias = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 10d, 5d, 0d)
            };

            // The number comes first and the title text second, both taken from the item. This
            // gives a line of the form "<QuantidadeDias> <LblTituloDiasFerias>".
            var lblDiasProgramados = CriarLabelDetalhe("lblDiasProgramados");
            lblDiasProgramados.SetBinding(Label.TextProperty, "QuantidadeDias");
            linhaDias.Children.Add(lblDiasProgramados);

            var lblTituloDiasProgramados = CriarLabelDetalhe("lblTituloDiasProgramados");
            lblTituloDiasProgramados.SetBinding(Label.TextProperty, "LblTituloDiasFerias");
            linhaDias.Children.Add(lblTituloDiasProgramados);

            conteudo.Children.Add(linhaDias);

            // Dias vendidos
            var linhaDiasVendidos = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 20d, 0d, 0d)
            };
            // VisibilidadeDiasVendidos also drives the abono label below, so the sold-days line
            // and its "(abono pecuniário)" note appear and disappear together.
            linhaDiasVendidos.SetBinding(VisualElement.IsVisibleProperty, "VisibilidadeDiasVendidos");

            var spanDiasVendidos = CriarSpanDestaque();
            spanDiasVendidos.SetBinding(Span.TextProperty, "DiasVendidos");
            var spanTituloDiasVendidos = CriarSpanDestaque();
            // The binding path is lblDiasVendidos exactly as written. Paths are case-sensitive, so
            // it must match the item's property name.
            spanTituloDiasVendidos.SetBinding(Span.TextProperty, "lblDiasVendidos");

            var textoDiasVendidos = new FormattedString();
            textoDiasVendidos.Spans.Add(spanDiasVendidos);
            textoDiasVendidos.Spans.Add(spanTituloDiasVendidos);

            linhaDiasVendidos.Children.Add(new Label
            {
                LineHeight = 1.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FormattedText = textoDiasVendidos
            });

            conteudo.Children.Add(linhaDiasVendidos);

            // Abono pecuniário
            var linhaAbono = new StackLayout
            {
                Margin = new Thickness(0d, 0d, 0d, 5d)
            };

            var lblAbonoPecuniario = CriarLabelDetalhe("lblAbonoPecuniario");
            lblAbonoPecuniario.SetBinding(VisualElement.IsVisibleProperty, "VisibilidadeDiasVendidos");
            lblAbonoPecuniario.Text = "(abono pecuniário)";
            linhaAbono.Children.Add(lblAbonoPecuniario);

            conteudo.Children.Add(linhaAbono);

            // Valor líquido
            var linhaValor = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, -10d, 0d, 0d),
                IsVisible = true
            };

            // No column definitions are declared, so placing children at columns 0 and 1 makes the
            // grid create two columns with its default sizing. The title aligns to the start and
            // the value to the end.
            var gradeValor = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 10d, 20d, 5d)
            };

            var lblTituloValor = CriarLabelDetalhe(null);
            lblTituloValor.Text = "Valor liquido de férias";
            lblTituloValor.Margin = new Thickness(0d, 5d, 0d, 0d);
            lblTituloValor.HorizontalTextAlignment = TextAlignment.Start;
            lblTituloValor.HorizontalOptions = LayoutOptions.StartAndExpand;
            // This label is created with a null name, so unlike the other detail labels it carries
            // no StyleId or AutomationId.
            gradeValor.Children.Add(lblTituloValor, 0, 0);

            var lblValorVenda = CriarLabelDetalhe("lblValorVenda");
            lblValorVenda.SetBinding(Label.TextProperty, "ValorValorTotalFormatado");
            lblValorVenda.Margin = new Thickness(0d, 5d, 0d, 0d);
            lblValorVenda.HorizontalTextAlignment = TextAlignment.End;
            lblValorVenda.HorizontalOptions = LayoutOptions.EndAndExpand;
            lblValorVenda.FontAttributes = FontAttributes.Bold;
            gradeValor.Children.Add(lblValorVenda, 1, 0);

            linhaValor.Children.Add(gradeValor);
            conteudo.Children.Add(linhaValor);

            // Recibo
            var linhaRecibo = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 20d, 20d, 0d),
                IsVisible = true
            };

            var btnEmitirRecibo = new Button
            {
                Text = "Emitir Recibo",
                StyleId = "btnEmitirRecibo",
                AutomationId = "btnEmitirRecibo",
                IsVisible = true,
                BackgroundColor = Recurso<Color>("CorVerdeClaroBotaoRecibo"),
                TextColor = corTitulo,
                FontSize = Recurso<double>("Fonte14"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Like the other commands, EmitirReciboCommand is resolved on the page's view model
            // and receives the row's item, so the receipt is issued for that period.
            btnEmitirRecibo.SetBinding(Button.CommandProperty, new Binding("BindingContext.EmitirReciboCommand", source: this));
            btnEmitirRecibo.SetBinding(Button.CommandParameterProperty, new Binding("."));
            linhaRecibo.Children.Add(btnEmitirRecibo);

            conteudo.Children.Add(linhaRecibo);

            // The frame's Content is assigned only after every row is added, so the cell is
            // returned with its full tree.
            frame.Content = conteudo;

            return new ViewCell { View = frame };
        }
    }
}

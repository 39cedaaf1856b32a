// What a person sees on the phone's screen, read off the page's elements as a renderer would draw them:
// one plain line per thing shown, and the things a finger or the keyboard can reach.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace eSocial.Droid
{
    /// <summary>Something the user can act on: what it is called on screen, and what acting on it does.</summary>
    sealed class Alvo
    {
        public string Tipo;     // "tap", "type", "pick", "toggle"
        public List<string> Nomes;
        public Action<string> Acao;
    }

    sealed class Leitura
    {
        public readonly List<string> Linhas = new List<string>();
        public readonly List<Alvo> Alvos = new List<Alvo>();
        readonly Dictionary<Element, string> nomesX = new Dictionary<Element, string>();

        public Leitura(Page pagina, string sufixo)
        {
            // x:Name (and code-behind fields) name the elements that have no AutomationId.
            for (var t = pagina.GetType(); t != null && t.Assembly != typeof(Page).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(f.FieldType) && f.GetValue(pagina) is Element e && !nomesX.ContainsKey(e))
                        nomesX[e] = f.Name;
            Linhas.Add("page: " + pagina.GetType().Name + sufixo);
            if (!string.IsNullOrEmpty(pagina.Title))
                Linhas.Add("title: " + Texto(pagina.Title));
            foreach (var item in pagina.ToolbarItems)
            {
                var nome = Texto(item.Text) ?? item.AutomationId ?? (item.IconImageSource as FileImageSource)?.File;
                Linhas.Add("toolbar: " + nome);
                Alvos.Add(new Alvo { Tipo = "tap", Nomes = Lista(nome, item.AutomationId), Acao = _ => ((IMenuItemController)item).Activate() });
            }
            Ler(pagina, Linhas, null);
        }

        /// <summary>Shows the private-use glyphs of the icon fonts as \uXXXX.</summary>
        public static string Texto(string s) =>
            string.IsNullOrEmpty(s) ? null : Regex.Replace(s, "[\uE000-\uF8FF]", m => "\\u" + ((int)m.Value[0]).ToString("x4"));

        static List<string> Lista(params string[] nomes) => nomes.Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList();

        string Nome(Element e, string alternativo = null) => Lista(e.AutomationId, alternativo, nomesX.TryGetValue(e, out var n) ? n : null).FirstOrDefault() ?? e.GetType().Name;

        static string TextoDe(Element e)
        {
            switch (e)
            {
                case Label l:
                    return Texto(l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text);
                case Button b:
                    var formatado = b.GetType().GetProperty("FormattedText")?.GetValue(b) as FormattedString;
                    return Texto(b.Text) ?? Texto(formatado == null ? null : string.Concat(formatado.Spans.Select(s => s.Text)))
                        ?? Texto((b.ImageSource as FontImageSource)?.Glyph);
                case Image i:
                    return Texto((i.Source as FontImageSource)?.Glyph);
                case ImageButton ib:
                    return Texto((ib.Source as FontImageSource)?.Glyph) ?? (ib.Source as FileImageSource)?.File;
                default:
                    return null;
            }
        }

        static IEnumerable<Element> Filhos(Element e) => ((IElementController)e).LogicalChildren;

        /// <summary>
        /// Only IsVisible hides an element here. A renderer also leaves unseen an element with
        /// Opacity 0 or zero size, so such elements are still read and can be tapped.
        /// </summary>
        static bool Visivel(Element e) => !(e is VisualElement v) || v.IsVisible;

        static IEnumerable<TapGestureRecognizer> Toques(Element e) =>
            (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>() ?? Enumerable.Empty<TapGestureRecognizer>();

        static IEnumerable<Element> Descendentes(Element e) =>
            Filhos(e).Where(Visivel).SelectMany(f => new[] { f }.Concat(Descendentes(f)));

        static bool Interativo(Element e) =>
            e is Button || e is ImageButton || e is InputView || e is Picker || e is DatePicker || e is Switch || e is ListView || Toques(e).Any();

        void Ler(Element e, List<string> linhas, Action toqueAcima)
        {
            if (!Visivel(e))
                return;
            var ativo = !(e is VisualElement ve) || ve.IsEnabled;
            var toques = Toques(e).ToList();
            if (toques.Count > 0)
            {
                // The tap goes straight to the recognizers with no hit test, so a view covered by
                // another still receives it, where on a phone the top view would.
                Action toque = () => { if (ativo) toques.ForEach(t => t.SendTapped((View)e)); };
                if (!Descendentes(e).Any(Interativo))
                {
                    var textos = new[] { e }.Concat(Descendentes(e)).Select(TextoDe).Where(t => t != null).ToList();
                    var nome = e.AutomationId ?? (textos.Count > 0 ? string.Join(" | ", textos.Where(t => !t.StartsWith("\\u")).DefaultIfEmpty(textos[0])) : Nome(e));
                    linhas.Add("tap: " + nome);
                    Alvos.Add(new Alvo { Tipo = "tap", Nomes = Lista(new[] { e.AutomationId, nome }.Concat(textos).ToArray()), Acao = _ => toque() });
                    return;
                }
                toqueAcima = toque;
            }
            var texto = TextoDe(e);
            switch (e)
            {
                case Label l:
                    if (texto != null)
                    {
                        linhas.Add("text: " + texto);
                        if (toqueAcima != null)
                            Alvos.Add(new Alvo { Tipo = "tap", Nomes = Lista(l.AutomationId, texto), Acao = _ => toqueAcima() });
                    }
                    foreach (var span in l.FormattedText?.Spans ?? Enumerable.Empty<Span>())
                        foreach (var t in span.GestureRecognizers.OfType<TapGestureRecognizer>())
                            if (Texto(span.Text) != null)
                            {
                                linhas.Add("tap: " + Texto(span.Text));
                                Alvos.Add(new Alvo { Tipo = "tap", Nomes = Lista(Texto(span.Text)), Acao = _ => t.SendTapped(l) });
                            }
                    return;
                case Button b:
                    linhas.Add("button: " + (texto ?? Nome(b)) + (ativo ? "" : " (disabled)"));
                    Alvos.Add(new Alvo { Tipo = "tap", Nomes = Lista(b.AutomationId, texto, Nome(b)), Acao = _ => ((IButtonController)b).SendClicked() });
                    return;
                case ImageButton ib:
                    linhas.Add("button: " + (texto ?? Nome(ib)) + (ativo ? "" : " (disabled)"));
                    Alvos.Add(new Alvo { Tipo = "tap", Nomes = Lista(ib.AutomationId, texto, Nome(ib)), Acao = _ => ((IButtonController)ib).SendClicked() });
                    return;
                case InputView i:
                    var nomeCampo = Nome(i, i.Placeholder);
                    linhas.Add("entry: " + nomeCampo + " = " + i.Text);
                    Alvos.Add(new Alvo { Tipo = "type", Nomes = Lista(i.AutomationId, i.Placeholder, Nome(i)), Acao = s => { if (ativo) Digitar(i, s); } });
                    return;
                case Picker p:
                    linhas.Add("picker: " + Nome(p, p.Title) + " = " + (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "")
                        + " [" + string.Join(" | ", p.Items) + "]");
                    Alvos.Add(new Alvo { Tipo = "pick", Nomes = Lista(p.AutomationId, p.Title, Nome(p)), Acao = s => Escolher(p, s) });
                    return;
                case DatePicker d:
                    linhas.Add("date: " + Nome(d) + " = " + d.Date.ToString(d.Format ?? "dd/MM/yyyy"));
                    Alvos.Add(new Alvo { Tipo = "pick", Nomes = Lista(d.AutomationId, Nome(d)), Acao = s => Datar(d, s) });
                    return;
                case Switch sw:
                    var rotulo = Filhos(sw.Parent).TakeWhile(f => f != sw).Select(TextoDe).LastOrDefault(t => t != null);
                    linhas.Add("switch: " + Nome(sw, rotulo) + " = " + (sw.IsToggled ? "on" : "off"));
                    Alvos.Add(new Alvo { Tipo = "toggle", Nomes = Lista(sw.AutomationId, rotulo, Nome(sw)), Acao = _ => { if (ativo) Mudar(sw, Switch.IsToggledProperty, !sw.IsToggled); } });
                    return;
                case ListView lv:
                    LerLista(lv, linhas, ativo);
                    return;
                case WebView w:
                    var uri = w.GetType().GetProperty("Uri", typeof(string));
                    // A WebView is not rendered: only its address, or its HTML with the tags
                    // removed, is read, so no page script runs and nothing inside the page can be
                    // tapped.
                    linhas.Add(uri != null ? "pdf: " + uri.GetValue(w) : "web: " + Endereco(w.Source));
                    return;
                case ActivityIndicator a:
                    if (a.IsRunning)
                        linhas.Add("busy");
                    return;
            }
            foreach (var filho in Filhos(e))
                Ler(filho, linhas, toqueAcima);
        }

        void LerLista(ListView lv, List<string> linhas, bool ativo)
        {
            var celulas = Celulas(lv);
            var controle = (IListViewController)lv;
            if (controle.HeaderElement != null)
                Ler(controle.HeaderElement, linhas, null);
            linhas.Add("list: " + Nome(lv) + (celulas.Count == 0 ? " (empty)" : ""));
            for (var i = 0; i < celulas.Count; i++)
            {
                var celula = celulas[i];
                var indice = i;
                // Rows are read and tapped without scrolling. Rows a phone would only show after a
                // scroll are treated here as on screen.
                Action toque = () => { if (ativo && celula.IsEnabled) lv.NotifyRowTapped(indice, celula); };
                var partes = new List<string>();
                if (celula is ViewCell vc && vc.View != null)
                    Ler(vc.View, partes, toque);
                else if (celula is TextCell tc)
                    foreach (var t in new[] { Texto(tc.Text), Texto(tc.Detail) }.Where(t => t != null))
                    {
                        partes.Add(t);
                        Alvos.Add(new Alvo { Tipo = "tap", Nomes = Lista(t), Acao = _ => toque() });
                    }
                linhas.Add("row " + (i + 1) + ": " + string.Join(" | ", partes.Select(t => Regex.Replace(Regex.Replace(t, "^text: ", ""), "^(button|tap): (.*)$", "[$2]"))));
            }
            if (controle.FooterElement != null)
                Ler(controle.FooterElement, linhas, null);
        }

        static readonly ConditionalWeakTable<ListView, List<Cell>> celulas = new ConditionalWeakTable<ListView, List<Cell>>();

        /// <summary>The list's cells, kept while their row shows the same item (TemplatedItems makes new ones on each call when recycling).</summary>
        public static List<Cell> Celulas(ListView lv)
        {
            var feitas = celulas.GetOrCreateValue(lv);
            var itens = lv.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            for (var i = 0; i < itens.Count; i++)
                if (i >= feitas.Count)
                    feitas.Add(lv.TemplatedItems[i]);
                else if (!Equals(feitas[i].BindingContext, itens[i]))
                    feitas[i] = lv.TemplatedItems[i];
            feitas.RemoveRange(itens.Count, feitas.Count - itens.Count);
            return feitas.ToList();
        }

        static string Endereco(WebViewSource fonte)
        {
            switch (fonte)
            {
                case UrlWebViewSource u: return u.Url;
                case HtmlWebViewSource h: return "html: " + Regex.Replace(Regex.Replace(h.Html ?? "", "<[^>]*>", " "), @"\s+", " ").Trim();
                default: return "";
            }
        }

        static void Mudar(Element e, BindableProperty p, object valor) => ((IElementController)e).SetValueFromRenderer(p, valor);

        /// <summary>Focus, clear, then one key at a time (behaviors format on each change), then leave the field.</summary>
        static void Digitar(InputView campo, string texto)
        {
            Mudar(campo, VisualElement.IsFocusedProperty, true);
            Mudar(campo, InputView.TextProperty, "");
            foreach (var c in texto)
                if (campo.MaxLength < 0 || (campo.Text ?? "").Length < campo.MaxLength)
                    Mudar(campo, InputView.TextProperty, (campo.Text ?? "") + c);
            Mudar(campo, VisualElement.IsFocusedProperty, false);
        }

        static void Escolher(Picker p, string item)
        {
            var i = p.Items.IndexOf(item);
            if (i < 0)
                i = p.Items.ToList().FindIndex(x => string.Equals(x, item, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                throw new ArgumentException("no \"" + item + "\" in picker: " + string.Join(" | ", p.Items));
            // The index is set directly rather than picked in the picker's dialog. An unknown name
            // throws even when the picker is disabled, while a disabled picker silently keeps its
            // selection.
            if (p.IsEnabled)
                Mudar(p, Picker.SelectedIndexProperty, i);
        }

        static void Datar(DatePicker d, string data)
        {
            if (!DateTime.TryParseExact(data, new[] { d.Format ?? "dd/MM/yyyy", "dd/MM/yyyy", "yyyy-MM-dd" }, System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out var dia))
                throw new ArgumentException("not a date: " + data);
            // The date is parsed from text rather than chosen in a calendar dialog, and a disabled
            // picker silently keeps its date.
            if (d.IsEnabled)
                Mudar(d, DatePicker.DateProperty, dia);
        }
    }
}

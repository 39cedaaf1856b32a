// Stand-in for the phone and the Android head (MainActivity): starts the app on a main-thread loop,
// plays the renderers' part, shows the screen as text and takes touches and keys as commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace eSocial.Droid
{
    public sealed partial class Telefone : IPlatformHost, IDisposable
    {
        sealed class Alerta
        {
            public string Titulo, Mensagem, Cancelar;
            public List<string> Botoes;
            public Action<string> Responder;
        }

        static readonly Rectangle tela = new Rectangle(Point.Zero, Plataforma.Tela);
        readonly object trava = new object();
        readonly List<Alerta> alertas = new List<Alerta>();
        readonly List<string> pedidos = new List<string>(), recentes = new List<string>();
        Laco laco;
        Application app;
        List<Page> mostradas = new List<Page>();
        TaskCompletionSource<Uri> login;
        string enderecoLogin, fim;
        DateTime ultimoToque;

        /// <summary>How long a command may take to settle before the screen is returned anyway.</summary>
        public TimeSpan Limite { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>The least time between two taps, as a person taps (the app's commands drop a second run within 1 s).</summary>
        public TimeSpan Ritmo { get; set; } = TimeSpan.FromSeconds(1.1);

        /// <summary>The app was closed (CloseApp, back on its first page, a crash, quit).</summary>
        public bool Encerrado => fim != null;

        /// <summary>Everything the app asked of the phone so far (browser, PDF viewer, sharing, clipboard, cookies), one line each.</summary>
        public IReadOnlyList<string> Pedidos { get { lock (trava) return pedidos.ToList(); } }

        public string AreaDeTransferencia { get; private set; }

        /// <summary>Starts the platform and the app, and waits for the first screen.</summary>
        public string Iniciar()
        {
            // A crash ends the run rather than the process: the exception goes to standard error
            // and the screen gains a "phone: app crashed" line, which makes Program exit with 1.
            laco = new Laco { Limite = Limite, AposPasso = Sincronizar, AoFalhar = e => Encerrar("app crashed: " + e.GetType().Name + ": " + e.Message, e) };
            laco.Send(_ =>
            {
                Application.ClearCurrent();
                typeof(MessagingCenter).GetMethod("ClearSubscribers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)?.Invoke(null, null);
                new Plataforma(laco, PastaDados(), uri => Pedido("browser opened at " + uri), () => Encerrar("app closed")).Instalar();
                Registrar();
                Xamarin.Essentials.Platform.Init(this);
                // No dialog is drawn: each alert or action sheet waits in a list, printed as text
                // lines, until an answer or back command calls its result.
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => Mostrar(new Alerta
                {
                    Titulo = a.Title, Mensagem = a.Message, Cancelar = a.Cancel,
                    Botoes = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList(),
                    Responder = b => a.SetResult(b != null && b == a.Accept)
                }));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => Mostrar(new Alerta
                {
                    Titulo = a.Title, Cancelar = a.Cancel,
                    Botoes = new[] { a.Destruction }.Concat(a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Cancel }).Where(b => b != null).ToList(),
                    Responder = b => a.SetResult(b)
                }));
                app = CriarApp();
                // PdfWebView's renderer hands its file to the phone's PDF viewer as soon as the page gets it.
                app.DescendantAdded += (s, e) =>
                {
                    if (e.Element is WebView w && w.GetType().GetProperty("Uri", typeof(string))?.GetValue(w) is string pdf && pdf.Length > 0)
                        Pedido("pdf shown: " + pdf);
                };
                app.SendStart();
            }, null);
            return Assentar();
        }

        /// <summary>Runs one command (see Program) once the app has settled, and returns the screen after it.</summary>
        public string Executar(string comando)
        {
            comando = (comando ?? "").Trim();
            var at = comando.IndexOf(' ');
            var verbo = at < 0 ? comando : comando.Substring(0, at);
            var resto = at < 0 ? "" : comando.Substring(at + 1).Trim();
            if (verbo == "quit")
            {
                Encerrar("app closed");
                return Tela();
            }
            if (Encerrado)
                throw new InvalidOperationException("the app is closed");
            if (verbo == "tap")
            {
                var espera = ultimoToque + Ritmo - DateTime.UtcNow;
                if (espera > TimeSpan.Zero)
                    System.Threading.Thread.Sleep(espera);
                ultimoToque = DateTime.UtcNow;
            }
            lock (trava)
                recentes.Clear();
            // Each command is read off the screen, then acted on as a renderer would: posted to the main loop.
            laco.Postar(laco.Send(() => Comando(verbo, resto)));
            return Assentar();
        }

        /// <summary>The screen as it is now.</summary>
        public string Tela() => laco == null || Encerrado ? Desenhar() : laco.Send(Desenhar);

        public void Dispose()
        {
            if (!Encerrado)
                Encerrar("app closed");
        }

        string Assentar()
        {
            if (!laco.Assentar(() => { lock (trava) return alertas.Count > 0 || login != null; }, Limite))
                Pedido("still busy after " + Limite.TotalSeconds + " s (" + laco.Estado + ")");
            return Tela();
        }

        void Encerrar(string motivo, Exception erro = null)
        {
            if (fim != null)
                return;
            fim = motivo;
            if (erro != null)
                Console.Error.WriteLine(erro);
            laco?.Parar();
        }

        void Pedido(string texto)
        {
            lock (trava)
            {
                pedidos.Add(texto);
                recentes.Add(texto);
            }
        }

        void Mostrar(Alerta alerta)
        {
            lock (trava)
                alertas.Add(alerta);
        }

        Action Comando(string verbo, string resto)
        {
            switch (verbo)
            {
                case "tap":
                case "type":
                case "pick":
                case "toggle":
                    return Alcancar(verbo, resto);
                case "answer":
                    Alerta alerta;
                    lock (trava)
                    {
                        alerta = alertas.LastOrDefault(a => a.Botoes.Contains(resto)) ?? alertas.LastOrDefault(a => a.Botoes.Any(b => string.Equals(b, resto, StringComparison.OrdinalIgnoreCase)))
                            ?? throw new ArgumentException("no alert with the button \"" + resto + "\"");
                        alertas.Remove(alerta);
                    }
                    return () => alerta.Responder(alerta.Botoes.FirstOrDefault(b => b == resto) ?? alerta.Botoes.First(b => string.Equals(b, resto, StringComparison.OrdinalIgnoreCase)));
                case "back":
                    return Voltar();
                case "menu":
                    var flyout = Cadeia().OfType<FlyoutPage>().FirstOrDefault() ?? throw new InvalidOperationException("no menu on this screen");
                    return () => ((IElementController)flyout).SetValueFromRenderer(FlyoutPage.IsPresentedProperty, true);
                case "link":
                    var uri = new Uri(resto);
                    if (uri.Scheme == "appesocial")
                    {
                        var pendente = login ?? throw new InvalidOperationException("no browser sign-in is waiting");
                        login = null;
                        Pedido("browser sent to " + uri);
                        return () => pendente.TrySetResult(uri);
                    }
                    if (uri.Scheme.StartsWith("esocial", StringComparison.OrdinalIgnoreCase))
                        return () => AbrirLink(uri);
                    throw new ArgumentException("the app opens no " + uri.Scheme + ": links");
                case "web":
                    var web = Cadeia().LastOrDefault() is Page atual ? Todos(atual).OfType<WebView>().FirstOrDefault() : null;
                    if (web == null)
                        throw new InvalidOperationException("no web view on this screen");
                    return () => Navegar(web, resto);
                case "cancel":
                    var aberto = login ?? throw new InvalidOperationException("no browser is open");
                    login = null;
                    Pedido("browser closed");
                    return () => aberto.TrySetException(new TaskCanceledException());
                default:
                    throw new ArgumentException("unknown command: " + verbo);
            }
        }

        /// <summary>Finds the named thing on screen: exact name, then any case, then part of a name; "name #N" takes the Nth.</summary>
        Action Alcancar(string verbo, string resto)
        {
            var leitura = Ler();
            var alvos = leitura?.Alvos.Where(a => a.Tipo == verbo).ToList() ?? new List<Alvo>();
            string valor = null;
            if (verbo == "type" || verbo == "pick")
            {
                // The name is the longest one the command starts with; the rest is the value.
                var nome = alvos.SelectMany(a => a.Nomes).Where(n => resto == n || resto.StartsWith(n + " ")).OrderByDescending(n => n.Length).FirstOrDefault()
                    ?? throw new ArgumentException("no field to " + verbo + " named at the start of \"" + resto + "\"");
                valor = resto.Length > nome.Length ? resto.Substring(nome.Length + 1) : "";
                resto = nome;
            }
            var ordem = 1;
            var n = Regex.Match(resto, @"^(.*) #(\d+)$");
            if (n.Success && !alvos.Any(a => a.Nomes.Contains(resto)))
            {
                resto = n.Groups[1].Value;
                ordem = int.Parse(n.Groups[2].Value);
            }
            var achados = new Func<string, bool>[]
            {
                x => x == resto,
                x => string.Equals(x, resto, StringComparison.OrdinalIgnoreCase),
                x => x.IndexOf(resto, StringComparison.OrdinalIgnoreCase) >= 0
            }.Select(f => alvos.Where(a => a.Nomes.Any(f)).ToList()).FirstOrDefault(l => l.Count >= ordem);
            var alvo = achados?[ordem - 1] ?? throw new ArgumentException("nothing to " + verbo + " named \"" + resto + "\" on this screen");
            return () => alvo.Acao(valor);
        }

        Action Voltar()
        {
            if (login != null)
                return Comando("cancel", null);
            lock (trava)
                if (alertas.Count > 0)
                {
                    var alerta = alertas[alertas.Count - 1];
                    alertas.Remove(alerta);
                    return () => alerta.Responder(alerta.Cancelar);
                }
            return () =>
            {
                var raiz = app.MainPage;
                var modais = raiz?.Navigation.ModalStack;
                if (modais?.Count > 0)
                {
                    if (!modais[modais.Count - 1].SendBackButtonPressed())
                        raiz.Navigation.PopModalAsync();
                }
                else if (raiz == null || !raiz.SendBackButtonPressed())
                    Encerrar("app closed");
            };
        }

        /// <summary>What the web view's renderer reports when its page goes to a new address.</summary>
        static void Navegar(WebView web, string url)
        {
            var fonte = new UrlWebViewSource { Url = url };
            var indo = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, fonte, url);
            ((IWebViewController)web).SendNavigating(indo);
            MessagingCenter.Send(url, "MSG_CENTER_URL_WEBVIEW");
            if (indo.Cancel)
                return;
            ((IElementController)web).SetValueFromRenderer(WebView.SourceProperty, fonte);
            ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, fonte, url, WebNavigationResult.Success));
        }

        /// <summary>The pages on screen, outermost first: a modal page covers the main one; a menu shows its flyout and its detail.</summary>
        List<Page> Cadeia(bool todas = false)
        {
            var cadeia = new List<Page>();
            var p = app?.MainPage;
            if (p?.Navigation.ModalStack.Count > 0)
                p = p.Navigation.ModalStack.Last();
            while (p != null)
            {
                cadeia.Add(p);
                if (p is FlyoutPage f)
                {
                    if (todas)
                        cadeia.Add(f.Flyout);
                    p = f.IsPresented && !todas ? f.Flyout : f.Detail;
                }
                else
                    p = (p as NavigationPage)?.CurrentPage ?? (p as TabbedPage)?.CurrentPage;
            }
            return cadeia;
        }

        Leitura Ler()
        {
            var cadeia = Cadeia();
            return cadeia.Count == 0 ? null : new Leitura(cadeia.Last(), cadeia.OfType<FlyoutPage>().Any(f => f.IsPresented) ? " (menu)" : "");
        }

        /// <summary>Every element of a page, list cells included, without going into other pages.</summary>
        static IEnumerable<Element> Todos(Element e)
        {
            yield return e;
            var filhos = ((IElementController)e).LogicalChildren.Where(f => !(f is Page)).ToList();
            if (e is ListView lv)
                filhos = filhos.Concat(new[] { ((IListViewController)lv).HeaderElement, ((IListViewController)lv).FooterElement })
                    .Concat(Leitura.Celulas(lv).OfType<ViewCell>().Select(c => c.View)).Where(v => v != null).Distinct().ToList();
            foreach (var f in filhos)
                foreach (var d in Todos(f))
                    yield return d;
        }

        /// <summary>The renderers' part after each piece of work: pages on screen are platform-enabled, laid out, and told they appear or disappear.</summary>
        void Sincronizar()
        {
            if (Encerrado)
                return;
            var agora = Cadeia(true);
            foreach (var p in agora)
            {
                foreach (var e in Todos(p).OfType<VisualElement>())
                    e.IsPlatformEnabled = true;
                // Each page is laid out once, over the whole 360 × 640 screen, the first time it
                // has no width, whereas a real renderer lays it out again whenever the native
                // view's size changes.
                if (p.Width <= 0)
                    p.Layout(tela);
            }
            var antes = mostradas;
            mostradas = agora;
            foreach (var p in antes.Except(agora).Reverse())
                p.SendDisappearing();
            foreach (var p in agora.Except(antes))
                p.SendAppearing();
        }

        string Desenhar()
        {
            var linhas = new List<string>();
            if (!Encerrado)
                linhas.AddRange(Ler()?.Linhas ?? new List<string> { "page: (none)" });
            lock (trava)
            {
                foreach (var a in alertas)
                {
                    linhas.Add("alert title: " + Leitura.Texto(a.Titulo));
                    if (a.Mensagem != null)
                        linhas.Add("alert message: " + Leitura.Texto(a.Mensagem));
                    linhas.Add("alert buttons: " + string.Join(" | ", a.Botoes));
                }
                if (login != null)
                    linhas.Add("phone: browser sign-in at " + enderecoLogin);
                linhas.AddRange(recentes.Select(r => "phone: " + r));
            }
            if (fim != null)
                linhas.Add("phone: " + fim);
            return string.Join("\n", linhas) + "\n";
        }

        // The phone's part of Xamarin.Essentials (and Plugin.Share's browser).
        Task IPlatformHost.OpenBrowserAsync(Uri uri)
        {
            // No browser opens; the address is only recorded in Pedidos and shown as a phone line.
            Pedido("browser opened at " + uri);
            return Task.CompletedTask;
        }

        Task<Uri> IPlatformHost.AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            login?.TrySetException(new TaskCanceledException());
            login = new TaskCompletionSource<Uri>();
            enderecoLogin = url + " (back to " + callbackUrl + ")";
            Pedido("browser opened at " + url);
            return login.Task;
        }

        Task IPlatformHost.ShareFileAsync(string title, string fullPath, string contentType)
        {
            // No share sheet appears; the title, path and type are only recorded.
            Pedido("file shared: " + title + " | " + fullPath + " | " + contentType);
            return Task.CompletedTask;
        }

        Task IPlatformHost.SetClipboardTextAsync(string text)
        {
            // The text is kept only on this object; no system clipboard receives it.
            AreaDeTransferencia = text;
            Pedido("text copied: " + text);
            return Task.CompletedTask;
        }
    }
}

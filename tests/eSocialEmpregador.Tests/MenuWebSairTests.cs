/*
 * Exercises the side menu, the web-view modules, the PDF viewer, the about page and signing out.
 * Besides the screen text, some tests reach into the running app through the Prism container of
 * Xamarin.Forms.Application.Current, to read the session token or to run a view model's command
 * directly. One test also calls the server over HTTP to see which tokens it still accepts. Web
 * links reach the open web view through the "web" command, so each such test opens a web module
 * from the menu first.
 */
using System.Net;
using eSocialEmpregador;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Dependencias;
using eSocialEmpregador.ViewModels;
using Prism;
using Prism.Ioc;
using Xunit;

namespace eSocialEmpregador.Tests
{
    /// <summary>Side menu, web modules, PDF viewer, about and leaving (JOBS §5, §7, §16, §18, §19).</summary>
    public class MenuWebSairTests : Ambiente
    {
        /// <summary>
        /// This resolves from the container of the app that Iniciar started, so it only works after
        /// the app is up.
        /// </summary>
        static T DoApp<T>() => ((PrismApplicationBase)Xamarin.Forms.Application.Current).Container.Resolve<T>();

        /// <summary>
        /// Null once the app has dropped its session token.
        /// </summary>
        static string TokenDoApp() => DoApp<IDadosSessao>().ObterTokenAutenticacaoCorrente();

        /// <summary>
        /// Builds the command that makes the open web view navigate to a path under the server's
        /// /web/ routes.
        /// </summary>
        string Web(string caminho) => "web " + Endereco + "/web/" + caminho;

        [Fact]
        public void MenuShowsTheUserAndTakesEachItemToItsPage()
        {
            Entrar();
            var menu = Fazer("menu");
            Assert.Contains("text: Maria Helena Souza", menu);
            Assert.Contains("text: 123.456.789-09", menu);

            Assert.Contains("page: TelaFolhaMesesAnteriores", Fazer("tap FOLHAS-MESES ANTERIORES"));
            Assert.Contains("page: TelaFolhaPagamento", Fazer("back"));
            Assert.Contains("page: TelaReajustarSalario", Fazer("menu", "tap REAJUSTAR SALÁRIO"));
            Assert.Contains("page: TelaListaTrabalhadoresFerias", Fazer("menu", "tap FÉRIAS"));
            Assert.Contains("page: TelaInformeRendimentos", Fazer("menu", "tap INFORME DE RENDIMENTOS"));
            Assert.Contains("page: TelaFolhaPagamento", Fazer("menu", "tap INÍCIO-FOLHA ATUAL"));
            // Opening the browser leaves the menu open, which is why the manual item is tapped
            // below without a new "menu" command.
            Assert.Contains("phone: browser opened at " + AppSettings.URL_SITE_ESOCIAL_BASE + AppSettings.URL_SERVICOS_PERGUNTAS_FREQUENTES,
                Fazer("menu", "tap PERGUNTAS FREQUENTES"));
            Assert.Contains("phone: browser opened at " + AppSettings.URL_SITE_ESOCIAL_BASE + AppSettings.URL_SERVICOS_MANUAL,
                Fazer("tap ACESSO AO MANUAL"));
        }

        [Fact]
        public void WebModulesOpenTheServersPageAndItsLinksGiveThePdfs()
        {
            Entrar();
            var admitir = Fazer("menu", "tap ADMITIR EMPREGADO");
            Assert.Contains("title: Admitir empregado", admitir);
            // Single also checks that the server issued exactly one web token by now, and the
            // admission URL must carry that token.
            Assert.Contains("web: " + Endereco + "/web/UrlAdmissao?token=" + Estado.TokensWeb.Single().Key, admitir);

            var gestao = Fazer("menu", "tap GESTÃO DOS EMPREGADOS");
            Assert.Contains("title: Gestão dos empregados", gestao);
            Assert.Contains("web: " + Endereco + "/web/UrlGestaoEmpregado?token=", gestao);

            // Each link is caught by the app, saved in the data folder under the name given here
            // and shown as a PDF, while the page stays on the web view.
            foreach (var (link, arquivo) in new[] {
                ("Imprimir/ReciboFerias?idFerias=8001", "reciboFerias8001.pdf"),
                ("Imprimir/TermoRescisao?idContrato=1003", "termoRecisao1003.pdf"),
                ("Desligamento/DesligamentoComum/GerarGuiaFGTS?idContrato=1003", "daeRecisorio1003.pdf") })
            {
                var tela = Fazer(Web(link));
                Assert.Contains("phone: pdf shown: " + Path.Combine(Dados, arquivo), tela);
                Assert.Contains("page: TelaWebViewGenerica", tela);
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(Dados, arquivo)));
            }
        }

        [Fact]
        public void WebLinksToTheLoginEndTheSessionOnlyWithoutAToken()
        {
            Entrar();
            Fazer("menu", "tap GESTÃO DOS EMPREGADOS");
            // A login URL that carries a token leaves the session alone; the same URL without a
            // token ends it below, landing on the login page with no alert.
            Assert.Contains("page: TelaWebViewGenerica", Fazer("web https://login.esocial.gov.br/Login.aspx?token=abc"));
            Assert.NotNull(TokenDoApp());

            var tela = Fazer("web https://login.esocial.gov.br/Login.aspx");
            Assert.Contains("page: TelaLogin", tela);
            Assert.DoesNotContain("alert", tela);
            Assert.Null(TokenDoApp());
        }

        // GAPS §2.6 item 19: the web view's earlier view model answered the link too (two alerts).
        [Fact]
        public void HomeLinkAfterLeavingTheWebModuleAndComingBackGivesOneAlert()
        {
            Entrar();
            // Leaving the web module and opening it again builds its page anew, which is the case
            // where the link must still give one alert.
            Fazer("menu", "tap GESTÃO DOS EMPREGADOS", "menu", "tap SOBRE", "menu", "tap GESTÃO DOS EMPREGADOS");
            var tela = Fazer(Web("Home/Inicial"));
            // Splitting the dump into lines lets Single require the session-ended alert exactly
            // once.
            Assert.Single(tela.Split('\n'), l => l == "alert message: A sessão foi finalizada. Favor executar o login novamente.");
            Assert.Contains("page: TelaLogin", Fazer("answer OK"));
            Assert.Null(TokenDoApp());
        }

        // On Android the viewer goes straight back (JOBS §18), so its share button can't be reached on
        // screen; its command, run as the button would, hands the file to the phone.
        [Fact]
        public void PdfViewerShowsTheFileAndItsShareCommandHandsItToThePhone()
        {
            Entrar();
            Fazer("menu", "tap GESTÃO DOS EMPREGADOS");
            var tela = Fazer(Web("Imprimir/ReciboFerias?idFerias=8001"));
            var pdf = Path.Combine(Dados, "reciboFerias8001.pdf");
            Assert.Contains("phone: pdf shown: " + pdf, tela);
            Assert.DoesNotContain("page: VisualizarPDF", tela);

            // The check relies on the container handing back the instance that holds the shown
            // file's path in Caminho.
            var visualizar = DoApp<VisualizarPDFViewModel>();
            Assert.Equal(pdf, visualizar.Caminho);
            ((System.Windows.Input.ICommand)visualizar.CompartilharCommand).Execute(null);
            // The share request carries the title DAE, the file's full path and the PDF content
            // type.
            Assert.Contains("file shared: DAE | " + pdf + " | application/pdf", Telefone.Pedidos);
        }

        [Fact]
        public void AboutShowsVersionBuildDateAndSystemAndBackGoesHome()
        {
            Entrar();
            var tela = Fazer("menu", "tap SOBRE");
            Assert.Contains("title: Sobre o eSocial", tela);
            // Version and build date are compared with what the registered IInformacaoApp gives,
            // while the system line is expected to read Android 13 exactly.
            Assert.Contains("text: Versão: " + Xamarin.Forms.DependencyService.Get<IInformacaoApp>().ObtemVersao(), tela);
            Assert.Contains("text: Sistema: Android 13", tela);
            Assert.Contains("text: Alterado em : " + Xamarin.Forms.DependencyService.Get<IInformacaoApp>().ObtemDataUltimoBuild(), tela);
            Assert.Contains("page: TelaFolhaPagamento", Fazer("back"));
        }

        [Fact]
        public void SairAsksThenSignsOutInTheBrowserAndShowsTheLogin()
        {
            Entrar();
            // Right after sign-in the server holds one session, and its key is the token the app
            // keeps.
            var antigo = Estado.Sessoes.Keys.Single();
            Assert.Contains("alert message: Deseja sair do aplicativo?", Fazer("menu", "tap SAIR"));
            // Answering Não leaves the menu page on screen and keeps the token unchanged.
            Assert.Contains("page: ContentPage (menu)", Fazer("answer Não"));
            Assert.Equal(antigo, TokenDoApp());

            // Stored credentials are filled in first so that signing out can be shown to clear all
            // three.
            var sessao = DoApp<IDadosSessao>();
            sessao.SalvarUsuarioInformado("12345678909");
            sessao.SalvarCodigoAcessoInformado("codigo");
            sessao.SalvarSenhaInformada("senha");
            Fazer("tap SAIR");
            // Sim sends the phone to the gov.br logout URL through the browser sign-in, and the
            // return link without a code lands on the login page.
            Assert.Contains("phone: browser sign-in at " + AppSettings.ObtemUrlLogoutGovbr(), Fazer("answer Sim"));
            Assert.Contains("page: TelaLogin", Fazer("link appesocial://aut"));
            // new string[3] is three nulls, so user, access code and password must all have been
            // cleared.
            Assert.Equal(new string[3], new[] { sessao.ObterUsuarioInformado(), sessao.ObterCodigoAcessoInformado(), sessao.ObterSenhaInformada() });

            // The app only drops its own token: the server is never told, so the old token stays good there.
            Assert.Null(TokenDoApp());
            // Without a token the protected route answers 401, while the old token still gets 200;
            // signing in again then adds a second session on the server.
            Assert.Equal(HttpStatusCode.Unauthorized, Pedir(null));
            Assert.Equal(HttpStatusCode.OK, Pedir(antigo));
            Assert.Contains("page: TelaFolhaPagamento", Fazer("tap Entrar com gov.br", "link appesocial://aut?code=govbr-codigo-1"));
            Assert.Equal(2, Estado.Sessoes.Count);
        }

        [Fact]
        public void BackOnThePayrollAsksToLeaveAndYesClosesTheApp()
        {
            Entrar();
            Assert.Contains("alert message: Deseja sair do aplicativo?", Fazer("back"));
            Assert.Contains("page: TelaFolhaPagamento", Fazer("answer Não"));
            Assert.False(Telefone.Encerrado);
            // Sim on the same question closes the app, which the phone reports on screen.
            Assert.Contains("phone: app closed", Fazer("back", "answer Sim"));
        }

        /// <summary>A protected call of the payroll service with the given session token.</summary>
        HttpStatusCode Pedir(string token)
        {
            using var http = new HttpClient();
            // The March payroll stands for any protected route.
            var pedido = new HttpRequestMessage(HttpMethod.Get, Endereco + "/servico/ObterFolha?competencia=202503");
            if (token != null)
                pedido.Headers.Add("Bearer", token);
            // The synchronous Send keeps this helper free of await.
            return http.Send(pedido).StatusCode;
        }
    }
}

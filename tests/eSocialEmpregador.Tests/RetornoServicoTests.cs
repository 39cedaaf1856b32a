/*
 * Checks how the app reacts to each service result: a dropped session, 404, 500 or no answer, a
 * refusal while opening a screen, and text escaped inside a JSON string. The code paths are driven
 * through the scripted app; `RetornoServicoOK` is also called directly through `Vm`, whose fake
 * dialog records alerts instead of showing them.
 */
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Utils;
using eSocialEmpregador.ViewModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using Xunit;

namespace eSocialEmpregador.Tests
{
    /// <summary>The service-result rules every job rests on (JOBS §0.1, §21).</summary>
    public class RetornoServicoTests : Ambiente
    {
        /// <summary>
        /// The same back-arrow tap the payroll tests use, moving from March to February.
        /// </summary>
        const string AnteriorMes = "tap \\uf104";

        [Fact]
        public void Code2_SessionDroppedByTheServerEndsTheSession()
        {
            Entrar();
            // Clearing the server's sessions makes the next request come back as an ended session.
            // After OK the app is on the login page with no further alert.
            Estado.Sessoes.Clear();
            var tela = Fazer(AnteriorMes);
            Assert.Contains("alert message: A sessão foi finalizada. Favor executar o login novamente.", tela);
            tela = Fazer("answer OK");
            Assert.Contains("page: TelaLogin", tela);
            Assert.DoesNotContain("alert", tela);
        }

        [Fact]
        public void Code9999_NotFoundSaysTheServerHadNoInformation()
        {
            Entrar();
            // A 404 only alerts; after OK the app stays on the payroll screen, still at March.
            using var outro = TrocarServidor(404);
            var tela = Fazer(AnteriorMes);
            Assert.Contains("alert message: Não foi possível obter informações no servidor.", tela);
            tela = Fazer("answer OK");
            Assert.Contains("page: TelaFolhaPagamento", tela);
            Assert.Contains("text: Março", tela);
        }

        [Theory]
        [InlineData(500)]
        [InlineData(0)]
        public void Code99_ServerErrorOrSilenceEndsTheSession(int status)
        {
            Entrar();
            // Status 0 stands for no answer. Both 500 and 0 end on the login page, followed by a
            // generic error alert.
            using var outro = TrocarServidor(status);
            var tela = Fazer(AnteriorMes);
            Assert.Contains("alert message: Não foi possível obter informações no servidor. Favor logar novamente", tela);
            tela = Fazer("answer OK");
            Assert.Contains("page: TelaLogin", tela);
            Assert.Contains("alert message: Ocorreu um erro ao tentar efetuar a operação. Tente novamente mais tarde.", tela);
        }

        /// <summary>A refusal on opening the vacations, the current payroll or a web module leaves the screen idle.</summary>
        [Theory]
        [InlineData("FÉRIAS", false)]
        [InlineData("INÍCIO-FOLHA ATUAL", true)]
        [InlineData("ADMITIR EMPREGADO", false)]
        public void RefusalOnOpeningAScreenClearsTheBusyIndicator(string item, bool duplo)
        {
            Entrar();
            var recusa = new ModelResult { Codigo = -1, Mensagem = "Serviço indisponível." };
            // The body form depends on `duplo`, which is set only for the current-payroll item.
            using var outro = TrocarServidor(200, duplo ? Duplo(recusa) : JsonConvert.SerializeObject(recusa));
            var tela = Fazer("menu", "tap " + item);
            Assert.Contains("alert message: Serviço indisponível.", tela);
            // Answers every alert until none remain, then the busy indicator must be cleared.
            while (tela.Contains("alert message"))
                tela = Fazer("answer OK");
            Assert.DoesNotContain("busy", tela);
        }

        [Fact]
        public void Code1_SavesTheTokenAndShowsAnyMessage()
        {
            // Code 1 returns true and stores the returned token in the session.
            var vm = new Vm();
            Assert.True(vm.Ok(new ModelResult { Codigo = 1, Token = "novo", Mensagem = "Folha salva." }));
            Assert.Equal("novo", vm.Sessao.ObterTokenAutenticacaoCorrente());
            // Code 1 with no message, and a null result, both return true without an alert, so
            // only one alert is recorded.
            Assert.True(vm.Ok(new ModelResult { Codigo = 1 }));
            Assert.True(vm.Ok(null));
            Assert.Equal(new[] { "Folha salva." }, vm.Alertas);
        }

        [Fact]
        public void CodeMinus1_ShowsTheMessageUnlessSubCodigo1()
        {
            var vm = new Vm();
            // Code −1 with `SubCodigo` 1 counts as success and raises no alert; any other −1
            // returns false and alerts.
            Assert.True(vm.Ok(new ModelResult { Codigo = -1, SubCodigo = 1, Mensagem = "Não há folha." }));
            Assert.False(vm.Ok(new ModelResult { Codigo = -1, Mensagem = "Recusado." }));
            Assert.Equal(new[] { "Recusado." }, vm.Alertas);
        }

        [Fact]
        public void LinksInTheMessageGoToTheOverlay()
        {
            var vm = new Vm();
            // A message with an anchor skips the dialog and fills the overlay instead: the text
            // before the link, the href, the link text and the text after.
            Assert.False(vm.Ok(new ModelResult { Codigo = -1, Mensagem = "Acesse <a href=\"https://a.gov.br\">o portal</a> agora." }));
            Assert.True(vm.IsVisibleAlert);
            Assert.Equal(("Acesse ", "https://a.gov.br", "o portal", " agora."),
                (vm.MensagemRetornoTextoPreLink, vm.MensagemRetornoUrlLink, vm.MensagemRetornoTextoLink, vm.MensagemRetornoTextoPosLink));
            // An `a2` tag fills the second link. The text between the links becomes the first
            // link's trailing text, and nothing reaches `Alertas`.
            Assert.True(vm.Ok(new ModelResult { Codigo = 1, Mensagem = "Veja <a href=\"https://a\">um</a> e <a2 href=\"https://b\">dois</a2>." }));
            Assert.True(vm.IsVisibleSegundoLink);
            Assert.Equal(("https://a", "um", " e ", "https://b", "dois"), (vm.MensagemRetornoUrlLink, vm.MensagemRetornoTextoLink,
                vm.MensagemRetornoTextoPosLink, vm.MensagemRetornoUrlLink2, vm.MensagemRetornoTextoLink2));
            Assert.Empty(vm.Alertas);
        }

        [Fact]
        public void DocumentInsideAJsonStringComesThroughIntact()
        {
            // A name with quotes and a backslash must survive being nested inside a JSON string.
            const string nome = "Ana \"Paulinha\" Ferreira \\ Souza";
            Estado.Dados.Contratos.Single(c => c.IdContrato == 1001).Nome = nome;
            Entrar();
            var tela = Fazer(AnteriorMes);
            Assert.Contains("text: Fevereiro", tela);
            Assert.Contains(nome, tela);
        }

        [Fact]
        public void RetirarBarrasAspasDuplasDecodesOnlyAStringLiteral()
        {
            const string documento = "{\"Nome\":\"Ana \\\"Paulinha\\\" \\\\ Souza\"}";
            // A JSON string literal is decoded back to the document, and a document that is
            // already plain is returned unchanged.
            Assert.Equal(documento, UtilFormatacao.RetirarBarrasAspasDuplas(JsonConvert.SerializeObject(documento)));
            Assert.Equal(documento, UtilFormatacao.RetirarBarrasAspasDuplas(documento));
        }

        /// <summary>A view model whose dialogs and navigation are fakes that record the alerts.</summary>
        class Vm : ESocialBaseViewModel
        {
            public readonly DadosSessao Sessao;
            readonly Falsos falsos;

            public List<string> Alertas => falsos.Alertas;

            public Vm() : this(new Falsos(), new DadosSessao()) { }

            /// <summary>
            /// The same `Falsos` instance serves as both the dialog service and the navigation
            /// service; the other base dependencies are null.
            /// </summary>
            Vm(Falsos falsos, DadosSessao sessao) : base(falsos, falsos, null, null, sessao, null) { this.falsos = falsos; Sessao = sessao; }

            /// <summary>
            /// Blocks on the async check so the tests can assert synchronously.
            /// </summary>
            public bool Ok(object resultado) => RetornoServicoOK(resultado, "teste").GetAwaiter().GetResult();
        }

        class Falsos : IPageDialogService, INavigationService
        {
            public readonly List<string> Alertas = new List<string>();

            /// <summary>
            /// Both alert overloads record the message; the question form always answers accept.
            /// </summary>
            public Task DisplayAlertAsync(string title, string message, string cancelButton) { Alertas.Add(message); return Task.CompletedTask; }
            public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) { Alertas.Add(message); return Task.FromResult(true); }
            /// <summary>
            /// Navigation does nothing and returns null results.
            /// </summary>
            public Task<INavigationResult> NavigateAsync(string name) => Task.FromResult<INavigationResult>(null);
            public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => Task.FromResult<INavigationResult>(null);
            public Task<INavigationResult> GoBackAsync() => Task.FromResult<INavigationResult>(null);
            public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => Task.FromResult<INavigationResult>(null);
        }
    }
}

/*
 * Drives the app through start and sign-in with the text commands of Telefone, then checks both
 * the screen dump and the records in the test server's Estado. Each test gets a fresh server and
 * data folder from Ambiente, so the sign-in code, the workers and the current month come from the
 * server's start data. Tests that change that data, such as the December month or a broken device
 * record, do so before Entrar, so the sign-in already reads the changed state.
 */
using eSocialEmpregador.DadosLocais;
using Xunit;

namespace eSocialEmpregador.Tests
{
    /// <summary>Start and sign-in (JOBS §1-4).</summary>
    public class EntrarTests : Ambiente
    {
        [Fact]
        public void StartLandsOnTheLoginScreen()
        {
            var tela = Iniciar();
            Assert.Contains("page: TelaLogin", tela);
            Assert.Contains("button: Entrar com gov.br", tela);
            // Contains only proves the sign-in URL handed to the phone starts with Endereco, the
            // address that ESOCIAL_URL_LOCAL points at for the run.
            Assert.Contains("phone: browser sign-in at " + Endereco, Fazer("tap Entrar com gov.br"));
        }

        [Fact]
        public void SignInWithGovBrShowsTheMonthsPayroll()
        {
            var tela = Entrar();
            Assert.Contains("page: TelaFolhaPagamento", tela);
            Assert.Contains("Ana Paula Ferreira", tela);
            Assert.Contains("José Carlos Lima", tela);
            Assert.Contains("text: EM EDIÇÃO", tela);
        }

        [Fact]
        public void SignInInDecemberShowsTheDecemberChoice()
        {
            // Changing the server's current month before signing in is enough to send sign-in to
            // the December choice screen instead of the month's payroll.
            Estado.Dados.CompetenciaAtual = "202412";
            var tela = Entrar();
            Assert.Contains("page: TelaSelecionarFolhaDezembro", tela);
            Assert.Contains("Folha 13º Salário", tela);
            Assert.Contains("Folha de Dezembro", tela);
            Assert.Contains("2024", tela);
        }

        [Fact]
        public void UnknownCodeShowsTheServersMessageAndKeepsTheLoginScreen()
        {
            var tela = Entrar("codigo-desconhecido");
            Assert.Contains("alert message: Não foi possível validar o acesso. Faça o login novamente.", tela);
            // The alert has to be answered before the screen is read again; an empty Sessoes then
            // shows the server opened no session for the unknown code.
            tela = Fazer("answer OK");
            Assert.Contains("page: TelaLogin", tela);
            Assert.Contains("button: Entrar com gov.br", tela);
            Assert.Empty(Estado.Sessoes);
        }

        [Fact]
        public void ClosingTheBrowserDoesNothing()
        {
            Iniciar();
            // The cancel command closes the browser, and the test expects the login screen to stay
            // with no alert at all.
            var tela = Fazer("tap Entrar com gov.br", "cancel");
            Assert.Contains("page: TelaLogin", tela);
            Assert.DoesNotContain("alert", tela);
        }

        [Fact]
        public void DeepLinkSignsIn()
        {
            Iniciar();
            // A deep link that carries a token signs in straight away, without the gov.br browser
            // step.
            var tela = Fazer("link esocial://consulta?token=deeplink-token-1");
            Assert.Contains("page: TelaFolhaPagamento", tela);
            Assert.Contains("Ana Paula Ferreira", tela);
            Assert.Contains("text: EM EDIÇÃO", tela);
        }

        [Fact]
        public void SignInRegistersTheDeviceForPush()
        {
            Entrar();
            var dispositivo = Assert.Single(Estado.Dispositivos);
            Assert.Equal("12345678909", dispositivo.Ni);
            // A new DadosSettings is compared against the registered record, so the token sent is
            // the one the app's settings give, not one made up at registration.
            Assert.Equal(new DadosSettings().ObterTokenPushFCM(), dispositivo.Token);
            Assert.Equal("Android", dispositivo.Plataforma);
        }

        [Fact]
        public void FailedPushRegistrationDoesNotBlockSignIn()
        {
            // A broken record makes the server's registration fail (HTTP 500, empty body): the app reads no answer.
            Estado.Dispositivos.Add(null);
            // The single entry is still the null record, so the failed registration added nothing,
            // and the data folder's log.txt holds the only trace of the failure.
            Assert.Contains("page: TelaFolhaPagamento", Entrar());
            Assert.Null(Assert.Single(Estado.Dispositivos));
            Assert.Contains("Erro ao cadastrar o token do dispositivo - não impede o login", File.ReadAllText(Path.Combine(Dados, "log.txt")));
        }
    }
}

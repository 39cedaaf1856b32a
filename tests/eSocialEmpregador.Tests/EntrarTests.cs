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
    }
}

/*
 * Runs the app in mock mode and checks the screens the scenario data produces; the server then
 * records no session. The scenario file is served by the test server from Estado.ArquivoMock, and
 * Servir points that at an edited copy in the data folder. Other tests build ServicosEsocialMock
 * directly with their own DadosSessao to see where the data was loaded from. The order checked is
 * the server, then the saved DadosMock.txt, then the embedded file.
 */
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using ESocial.Web.Servicos.Entidades;
using eSocialEmpregador.ArmazenamentoLocal;
using eSocialEmpregador.DadosLocais;
using eSocialeEmpregador.MockServicos;
using Xunit;

namespace eSocialEmpregador.Tests
{
    /// <summary>Mock mode: the preference isMockLigado on, answers from the scenario data (JOBS §20).</summary>
    public class MockTests : Ambiente
    {
        /// <summary>Turns mock mode on, starts the app and signs in with gov.br (the mock takes any code).</summary>
        string EntrarNoMock()
        {
            // The preference is written to this test's data folder before Iniciar, so the app
            // starts up in mock mode.
            Xamarin.Essentials.Preferences.Set("isMockLigado", true);
            Iniciar();
            return Fazer("tap Entrar com gov.br", "link appesocial://aut?code=x");
        }

        /// <summary>The server stand-in serves the scenario file changed by <paramref name="mudar"/>.</summary>
        void Servir(Func<XDocument, XDocument> mudar)
        {
            var arquivo = Path.Combine(Dados, "remoto.xml");
            // The server's current file is loaded, changed and saved as a copy in the data folder,
            // and the server then serves that copy, so the original file stays as it was.
            mudar(XDocument.Load(Estado.ArquivoMock)).Save(arquivo);
            Estado.ArquivoMock = arquivo;
        }

        /// <summary>
        /// Each new mock loads the scenario data again, which the data-source test counts on to see
        /// each fallback.
        /// </summary>
        static ServicosEsocialMock NovoMock(DadosSessao sessao) => new ServicosEsocialMock(new ControleDadosMock(new DadosArquivos()), null, sessao);

        [Fact]
        public void SignInWithAnyCodeOpensThePayrollOfTheScenarioEmployer()
        {
            Assert.Contains("page: TelaFolhaPagamento", EntrarNoMock());
            var menu = Fazer("menu");
            Assert.Contains("text: MARIA DA SILVA", menu);
            Assert.Contains("text: 123.456.789-09", menu);
            // No session on the server shows that sign-in was answered by the mock.
            Assert.Empty(Estado.Sessoes);
        }

        [Fact]
        public void PayrollShowsTheScenarioMonthAndWorkers()
        {
            var tela = EntrarNoMock();
            Assert.Contains("text: Novembro", tela);
            Assert.Contains("text: 2026", tela);
            Assert.Contains("text: EM EDIÇÃO", tela);
            Assert.Contains("row 1: [ANA PEREIRA | Valor líquido | R$ 1.500,00]", tela);
            Assert.Contains("row 2: [JOSÉ SANTOS | Valor líquido | R$ 1.320,00]", tela);
            // The total is the two nets added: 1.500,00 + 1.320,00 gives 2.820,00.
            Assert.Contains("text: R$ 2.820,00", tela);
        }

        [Fact]
        public void VacationsListTheWorkersAndScheduleTheMatchingInput()
        {
            EntrarNoMock();
            Assert.Contains("row 2: [JOSÉ SANTOS]", Fazer("menu", "tap FÉRIAS"));
            var tela = Fazer("tap ANA PEREIRA");
            Assert.Contains("text: Período aquisitivo 01/06/2025 a 31/05/2026", tela);
            Assert.Contains("text: Dias disponíveis para programação: 15 dias", tela);
            Assert.Contains("row 1: De 01/07/2026 até 15/07/2026", tela);
            // "type 0 10" puts 10 days in the first entry and 01/03/2027 is the start date, the
            // pair the scenario accepts, as the scheduling test below also uses.
            tela = Fazer("tap Programar Férias", "type 0 10", "pick DataInicioFerias 01/03/2027", "tap Salvar");
            Assert.Contains("alert message: Deseja realmente programar as férias?", tela);
            Assert.Contains("alert message: Férias programadas com sucesso!", Fazer("answer Sim"));
            Assert.Contains("page: TelaListaProgramacoesFerias", Fazer("answer OK"));
        }

        [Fact]
        public void AdmissionModuleOpensTheScenarioUrl()
        {
            EntrarNoMock();
            // The URL is the one fixed in the scenario data, with its own port rather than
            // Endereco.
            Assert.Contains("web: http://127.0.0.1:56202/mock/admissao", Fazer("menu", "tap ADMITIR EMPREGADO"));
        }

        [Fact]
        public void VacationReceiptIsShownAsPdf()
        {
            EntrarNoMock();
            // The receipt file comes out named with id 0, the vacation id the mock gives.
            Assert.Contains("alert message: Sucesso!", Fazer("menu", "tap FÉRIAS", "tap ANA PEREIRA", "tap Emitir Recibo"));
            Assert.Contains("phone: pdf shown: " + Path.Combine(Dados, "reciboFerias0.pdf"), Fazer("answer OK"));
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(Dados, "reciboFerias0.pdf")));
        }

        [Fact]
        public void DeletingAVacationAsksAndThenSaysNothing()
        {
            EntrarNoMock();
            var tela = Fazer("menu", "tap FÉRIAS", "tap ANA PEREIRA", @"tap \uf2ed");
            Assert.Contains("alert message: Deseja realmente excluir esta programação de férias?", tela);
            tela = Fazer("answer Sim");
            Assert.DoesNotContain("alert", tela);
            // After the confirmation the list still shows the same schedule, and no message
            // follows.
            Assert.Contains("row 1: De 01/07/2026 até 15/07/2026", tela);
        }

        [Fact]
        public void IncomeStatementOffersTheScenarioYearsAndTheirWorkers()
        {
            EntrarNoMock();
            var tela = Fazer("menu", "tap INFORME DE RENDIMENTOS");
            Assert.Contains("picker: pckAnoInforme = 2025 [2025 | 2024]", tela);
            Assert.Contains("row 2: [JOSÉ SANTOS]", tela);
            // The picker's command drops a change within 1 s of its last run (the first year's selection).
            Thread.Sleep(1100);
            tela = Fazer("pick Ano do Informe 2024");
            // Only Ana has an income statement for 2024.
            Assert.Contains("row 1: [ANA PEREIRA]", tela);
            Assert.DoesNotContain("JOSÉ SANTOS", tela);
        }

        [Fact]
        public void DataComesFromTheServerThenItsSavedCopyThenTheEmbeddedFile()
        {
            // The first mock reads the server's edited copy, so the version reads "remoto", and it
            // saves what it read as DadosMock.txt.
            Servir(x => { x.Root.Element("Versao").Value = "remoto"; return x; });
            var sessao = new DadosSessao();
            NovoMock(sessao);
            Assert.Equal("remoto", sessao.ObterVersaoXMLMock());
            Assert.True(File.Exists(Path.Combine(Dados, "DadosMock.txt")));

            // Taking a free port and releasing it leaves the mock URL pointing where nothing
            // listens, so the server cannot be reached.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            Environment.SetEnvironmentVariable("ESOCIAL_URL_MOCK", "http://127.0.0.1:" + ((IPEndPoint)livre.LocalEndpoint).Port);
            livre.Stop();
            try
            {
                // With the server unreachable the saved copy is used, so the version is still
                // "remoto"; once that copy is deleted, only the embedded file with version 1.0 is
                // left.
                NovoMock(sessao);
                Assert.Equal("remoto", sessao.ObterVersaoXMLMock());
                File.Delete(Path.Combine(Dados, "DadosMock.txt"));
                NovoMock(sessao);
                Assert.Equal("1.0", sessao.ObterVersaoXMLMock());
            }
            finally
            {
                // The URL is put back even when an assertion fails, because the variable is
                // process-wide and the later tests in the run need the server.
                Environment.SetEnvironmentVariable("ESOCIAL_URL_MOCK", Endereco);
            }
        }

        [Fact]
        public async Task ScenarioWorkersCarryTheirSituation()
        {
            var mock = NovoMock(new DadosSessao());
            var login = await mock.LoginGovBrAsync("x");
            var folha = await mock.ObterFolhaAsync();
            // Workers from both the sign-in answer and the payroll answer must all come out as
            // active.
            Assert.All(login.FiltroCompetencias.ListaTrabalhadorFolha.Concat(folha.FiltroCompetencias.ListaTrabalhadorFolha),
                t => Assert.Equal(EnumSituacaoTrabalhador.Ativo, t.SituacaoTrabalhador));
        }

        [Fact]
        public async Task ScheduleAnswersAMatchWithNoMessageWhateverScenariosComeFirst()
        {
            // ProgramarFerias moved after the other scenarios.
            Servir(x =>
            {
                // The first scenario in the list is the ProgramarFerias one, and the test moves it
                // to the end.
                var programar = x.Root.Element("ArrayOfCenarioServicoMock").Elements().First();
                programar.Remove();
                x.Root.Element("ArrayOfCenarioServicoMock").Add(programar);
                return x;
            });
            var mock = NovoMock(new DadosSessao());
            var inicio = new DateTime(2027, 3, 1);
            // 10 days from 01/03/2027 matches the scenario, giving code 1 and an empty message; 11
            // days matches nothing and gives the mock's general error 9999.
            var ok = await mock.ProgramarFeriasAsync(0, "1001", inicio, inicio.AddDays(-2), 10, false);
            Assert.Equal((1, ""), (ok.Codigo, ok.Mensagem));
            var outro = await mock.ProgramarFeriasAsync(0, "1001", inicio, inicio.AddDays(-2), 11, false);
            Assert.Equal((9999, "Erro geral no MOCK"), (outro.Codigo, outro.Mensagem));
        }
    }
}

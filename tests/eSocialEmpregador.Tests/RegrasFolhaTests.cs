/*
 * Drives the app through scripted commands against a fake server state to check the payroll rules.
 * Each test edits `Estado.Dados` before `Entrar` so the app loads the changed data. `Fazer`
 * returns the screen text after its commands, and the asserts match substrings of that text.
 * `TrocarServidor` swaps the server's answer for the rest of a test that holds it in a `using`.
 * The pure helpers in `UtilData` and `UtilFormatacao` are called directly.
 */
extern alias servidor;
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.Utils;
using Xunit;
using Folha = servidor::Servidor.Folha;

namespace eSocialEmpregador.Tests
{
    /// <summary>The rules the payroll jobs rest on: the month sequence, money text, closing, the one-cent check.</summary>
    public class RegrasFolhaTests : Ambiente
    {
        /// <summary>
        /// Tap commands on the month arrows: from the fixture's March 2025, `Anterior` moves the
        /// screen to February, as the tests below show.
        /// </summary>
        const string Anterior = @"tap \uf104", Proximo = @"tap \uf105";

        /// <summary>
        /// `Single` throws if the fixture has no payroll, or more than one, for the competence, so
        /// a wrong key fails the test at once.
        /// </summary>
        Folha Folha(string competencia) => Estado.Dados.Folhas.Single(f => f.Competencia == competencia);

        /// <summary>February as a service may send it: Rita dismissed, and the given active workers (the list may be missing).</summary>
        static FolhaResult Fevereiro(List<TrabalhadorFolha> ativos) => new FolhaResult
        {
            Codigo = 1,
            FiltroCompetencias = new FiltroCompetencias
            {
                Competencia = "202502", DataCompetencia = new DateTime(2025, 2, 1), SituacaoFolha = EnumSituacaoFolha.EmEdicao, ListaTrabalhadorFolha = ativos,
                TrabalhadoresDesligados = new List<TrabalhadorDesligadoFolhaResumida> { new TrabalhadorDesligadoFolhaResumida { IdContrato = 1003, Nome = "Rita de Cássia Alves", SalarioFinal = 100m } }
            }
        };

        /// <summary>The 13th salary ("yyyy") sits between November and December.</summary>
        [Theory]
        [InlineData("202503", "202504", "202502")]
        [InlineData("202411", "2024", "202410")]
        [InlineData("2024", "202412", "202411")]
        [InlineData("202412", "202501", "2024")]
        [InlineData("202501", "202502", "202412")]
        [InlineData("2024ab", null, null)]
        public void MonthSequenceGoesThroughThe13th(string competencia, string proxima, string anterior)
        {
            // Traced: "202411" goes forward to the 13th "2024", and "2024" goes forward to
            // "202412" and back to "202411". "202501" goes back to "202412", skipping the 13th. A
            // malformed competence gives null in both directions.
            Assert.Equal(proxima, UtilData.ProximaCompetencia(competencia));
            Assert.Equal(anterior, UtilData.CompetenciaAnterior(competencia));
        }

        [Fact]
        public void DateAndTimeTextKeepsItsTime()
        {
            // The seconds are dropped, and a date with no time is shown at 00:00.
            Assert.Equal("05/03/2024 | 14:30", UtilData.FormataDataHoraDDMMYYYYHHMMSeparadorBarra("05/03/2024 14:30:15"));
            Assert.Equal("05/03/2024 | 00:00", UtilData.FormataDataHoraDDMMYYYYHHMMSeparadorBarra("05/03/2024"));
        }

        [Fact]
        public void MoneyIsWrittenAndReadInTheBrazilianForm()
        {
            // Both the extension form and the static form are checked. Dots group thousands, a
            // comma marks the cents and "R$ " leads; unreadable text and null read as 0 instead of
            // throwing.
            Assert.Equal("R$ 1.234.567,50", 1234567.5m.FormataNumeroComMoeda());
            Assert.Equal("R$ 0,01", UtilFormatacao.FormataNumeroComMoeda(0.01m));
            Assert.Equal(1500.00m, "R$ 1.500,00".ConverteValorMonetarioParaDecimal());
            Assert.Equal(0.01m, UtilFormatacao.ConverteValorMonetarioParaDecimal("0,01"));
            Assert.Equal(0m, "abc".ConverteValorMonetarioParaDecimal());
            Assert.Equal(0m, UtilFormatacao.ConverteValorMonetarioParaDecimal(null));
        }

        /// <summary>The entry's digits are cents; its own output comes back unchanged, so the entry settles.</summary>
        [Theory]
        [InlineData("", "0,00")]
        [InlineData("R$ 0,001", "0,01")]
        [InlineData("R$ 1.518,000", "15.180,00")]
        [InlineData("R$ 15.180,0", "1.518,00")]
        [InlineData("R$ 1.600,00", "1.600,00")]
        public void MoneyEntryReadsDigitsAsCents(string texto, string formatado)
        {
            // Every digit is kept and read as a count of cents. "R$ 1.518,000" has digits 1518000,
            // giving 15.180,00, while "R$ 15.180,0" gives 151800, or 1.518,00. "R$ 0,001" gives
            // 0,01, and empty text gives 0,00.
            Assert.Equal(formatado, UtilFormatacao.FormataValorMonetario(texto));
        }

        [Fact]
        public void NextMonthIsDisabledAtTheCalendarMonth()
        {
            // Built from the clock, so the test follows the real calendar month it runs in.
            var agora = DateTime.Now.ToString("yyyyMM");
            var folha = Folha("202503");
            // Reuses the March 2025 payroll's state and pay under the current month, so the app
            // has a payroll to show there.
            Estado.Dados.Folhas.Add(new Folha { Competencia = agora, Situacao = folha.Situacao, Remuneracoes = folha.Remuneracoes });
            Estado.Dados.CompetenciaAtual = agora;
            Entrar();
            // In December, entering is expected to land on the screen that chooses between the
            // 13th and December. The second entry picks December, as in the December test below.
            if (DateTime.Now.Month == 12)
                Fazer(@"tap \uf061 #2");
            // Pressing next at the calendar month must leave the same month on screen: the month
            // name from `converteMesFolha`, the separator and the year.
            var tela = Fazer(Proximo);
            Assert.Contains("text: " + UtilData.converteMesFolha(agora) + "\ntext: |\ntext: " + agora.Substring(0, 4), tela);
            Assert.Contains("text: EM EDIÇÃO", tela);
        }

        [Fact]
        public void MonthWithoutPayrollShowsTheServersMessage()
        {
            // With February gone from the server, the screen still moves there. It shows the
            // situation as "Não definida" and the server's message, and the next step back still
            // reaches January.
            Estado.Dados.Folhas.Remove(Folha("202502"));
            Entrar();
            var tela = Fazer(Anterior);
            Assert.Contains("text: Fevereiro\ntext: |\ntext: 2025", tela);
            Assert.Contains("text: Não definida", tela);
            Assert.Contains("text: Não há folha de pagamento para a competência Fevereiro/2025.", tela);
            Assert.Contains("text: Janeiro", Fazer(Anterior));
        }

        [Fact]
        public void DecemberIsRefusedWhileThe13thIsOpen()
        {
            // The chooser appears while the 13th of 2024 is still in edition. Picking December
            // raises the refusal, and after OK the app stays on the chooser.
            Estado.Dados.CompetenciaAtual = "202412";
            Folha("2024").Situacao = (int)EnumSituacaoFolha.EmEdicao;
            Assert.Contains("page: TelaSelecionarFolhaDezembro", Entrar());
            var tela = Fazer(@"tap \uf061 #2");
            Assert.Contains("alert message: A folha de dezembro somente estará disponível após o encerramento da folha de 13º salário", tela);
            Assert.Contains("page: TelaSelecionarFolhaDezembro", Fazer("answer OK"));
        }

        [Fact]
        public void ClosingIsRefusedWhileAnActiveWorkerHasNoPay()
        {
            // The March fixture has an active worker without pay. After OK no confirmation is
            // asked, and the stored situation stays in edition.
            Entrar();
            var tela = Fazer("tap Encerrar folha");
            Assert.Contains("alert message: Existem trabalhadores ativos sem informação de remuneração. Antes de encerrar a folha você precisa informar a remuneração de todos os trabalhadores ativos!", tela);
            Assert.DoesNotContain("Deseja realmente encerrar a folha?", Fazer("answer OK"));
            Assert.Equal((int)EnumSituacaoFolha.EmEdicao, Folha("202503").Situacao);
        }

        [Fact]
        public void WorkerSentWithoutRemunerationStopsTheClosingAndHasNothingToEdit()
        {
            Entrar();
            var ana = new TrabalhadorFolha { IdContrato = 1001, Nome = "Ana Paula Ferreira", SituacaoTrabalhador = EnumSituacaoTrabalhador.Ativo };
            // From here the server answers 200 with February's body, whose one active worker has
            // no remuneration list. Closing is refused, opening that worker fails to load, and
            // "Editar" must return to `TelaPrincipal` without a crash.
            using var outro = TrocarServidor(200, Duplo(Fevereiro(new List<TrabalhadorFolha> { ana })));
            var tela = Fazer(Anterior, "tap Encerrar folha");
            Assert.Contains("alert message: Existem trabalhadores ativos sem informação de remuneração. Antes de encerrar a folha você precisa informar a remuneração de todos os trabalhadores ativos!", tela);
            tela = Fazer("answer OK", "tap Ana Paula Ferreira");
            Assert.Contains("alert message: Não foi possível carregar a folha de pagamento. Tente mais tarde ou utilize a aplicação web.", tela);
            tela = Fazer("answer OK", "tap Editar");
            Assert.Contains("page: TelaPrincipal", tela);
            Assert.DoesNotContain("crashed", tela);
        }

        [Fact]
        public void MonthWithOnlyDismissedWorkersAsksToClose()
        {
            Entrar();
            // The active list is missing entirely. The dismissed worker alone is listed with the
            // termination value, and since no active worker lacks pay, closing goes straight to
            // the confirmation.
            using var outro = TrocarServidor(200, Duplo(Fevereiro(null)));
            var tela = Fazer(Anterior, "tap Encerrar folha");
            Assert.Contains("row 1: [Rita de Cássia Alves | Valor da rescisão | R$ 100,00 | Desligado]", tela);
            Assert.Contains("alert message: Deseja realmente encerrar a folha?", tela);
        }

        [Fact]
        public void ClosedPayrollGivesTheSlipAgainWithoutAsking()
        {
            Entrar();
            // February 2025 is closed in the fixture, so the slip's barcode is copied to the
            // phone's clipboard without a confirmation question.
            var tela = Fazer(Anterior, "tap Guia de pagamento");
            Assert.Contains("alert message: O código de barras do DAE foi copiado para a área de transferência", tela);
            Assert.Equal("858000000934960328202502", Telefone.AreaDeTransferencia);
        }

        /// <summary>Only exactly R$ 0,01, and only in "Salário" and "Faltas", stops the save.</summary>
        [Fact]
        public void OneCentIsRefusedInSalaryAndAbsences()
        {
            Entrar();
            // Typed digits are cents: "1" is R$ 0,01 and is refused for Salário, and 151800 is
            // 1.518,00. Faltas "1" is refused, Faltas "2" (0,02) passes, and HorasExtras "1"
            // (0,01) is saved, because only those two fields are checked.
            var tela = Fazer("tap Ana Paula Ferreira", "tap Editar", "tap OK", "type SalarioValor 1", "tap Salvar");
            Assert.Contains("alert message: O valor R$ 0,01 não é um valor válido para o campo Salário. Digite outro valor para prosseguir com a edição da folha.", tela);
            tela = Fazer("answer OK", "type SalarioValor 151800", "type FaltasValor 1", "tap Salvar");
            Assert.Contains("alert message: O valor R$ 0,01 não é um valor válido para o campo Faltas. Digite outro valor para prosseguir com a edição da folha.", tela);
            tela = Fazer("answer OK", "type FaltasValor 2", "type HorasExtrasValor 1", "tap Salvar");
            Assert.Contains("page: TelaPrincipal", tela);
            var itens = Folha("202503").Remuneracoes[1001];
            Assert.Equal(0.02m, itens.Single(i => i.Rubrica == "eSocial5060").Valor);
            Assert.Equal(0.01m, itens.Single(i => i.Rubrica == "eSocial1100").Valor);
        }

        [Fact]
        public void OneCentIsRefusedInThe13thSalary()
        {
            Estado.Dados.CompetenciaAtual = "202412";
            Folha("2024").Situacao = (int)EnumSituacaoFolha.EmEdicao;
            Entrar();
            // The first chooser entry opens the 13th payroll. After the refusal the stored item is
            // still 1412.00, so nothing was saved.
            var tela = Fazer(@"tap \uf061 #1", "tap Ana Paula Ferreira", "tap Editar", "tap OK", "type Salario13Valor 1", "tap Salvar");
            Assert.Contains("alert message: O valor R$ 0,01 não é um valor válido para o campo Salário 13º. Digite outro valor para prosseguir com a edição da folha.", tela);
            Assert.Equal(1412.00m, Folha("2024").Remuneracoes[1001].Single().Valor);
        }
    }
}

/*
 * Checks salary adjustment, vacation scheduling and deletion, the vacation receipt and the income
 * statement by scripting the app against the fake server's contracts. PDF results are checked by
 * reading the file the phone was told to show.
 */
extern alias servidor;
using System.Text.RegularExpressions;
using servidor::Servidor;
using Xunit;

namespace eSocialEmpregador.Tests
{
    /// <summary>Salary adjustment, vacations and income statement (JOBS §11, §14, §15).</summary>
    public class SalarioFeriasInformeTests : Ambiente
    {
        Contrato Contrato(long id) => Estado.Dados.Contratos.Single(c => c.IdContrato == id);

        /// <summary>The PDF the phone was asked to show, which must be a PDF file.</summary>
        static string Pdf(string tela)
        {
            // If the screen has no such line, the path is empty and `File.ReadAllText` throws,
            // failing the test. Otherwise the file's first four characters must be the PDF header,
            // and only its file name is returned.
            var caminho = Regex.Match(tela, "phone: pdf shown: (.*)").Groups[1].Value.Trim();
            Assert.StartsWith("%PDF", File.ReadAllText(caminho).Substring(0, 4));
            return Path.GetFileName(caminho);
        }

        [Fact]
        public void SalaryAdjustmentStoresTheNewSalary()
        {
            Entrar();
            var tela = Fazer("menu", "tap REAJUSTAR SALÁRIO", "tap Ana Paula Ferreira");
            Assert.Contains("title: Alteração Salarial de Ana Paula Ferreira", tela);
            Assert.Contains("text: R$ 1.518,00", tela);
            // Digits are cents, so 160000 becomes R$ 1.600,00; after "Sim" both the salary and the
            // change date are stored.
            tela = Fazer("type dd/mm/aaaa 01/04/2025", "type R$ 0,00 160000", "tap Salvar");
            Assert.Contains("alert message: O Salário de Ana Paula Ferreira passará a ser de R$ 1.600,00 por mês a partir de 01/04/2025. Confirma a alteração?", tela);
            Assert.Contains("alert message: Salário do empregado reajustado com sucesso.", Fazer("answer Sim"));
            Assert.Equal(1600m, Contrato(1001).Salario);
            Assert.Equal(new DateTime(2025, 4, 1), Contrato(1001).DataAlteracaoSalario);
            Assert.Contains("page: TelaReajustarSalario", Fazer("answer OK"));
            Assert.Contains("text: R$ 1.600,00", Fazer("tap Ana Paula Ferreira"));
        }

        [Fact]
        public void VacationsWithOneWorkerOpenItsSchedules()
        {
            // Dismissing contract 1002 leaves one active worker, so "FÉRIAS" opens that worker's
            // schedules directly instead of the worker list.
            Contrato(1002).Desligamento = new Desligamento { Data = new DateTime(2025, 3, 10), ValorRescisao = 100 };
            Entrar();
            var tela = Fazer("menu", "tap FÉRIAS");
            Assert.Contains("page: TelaListaProgramacoesFerias", tela);
            Assert.Contains("text: Ana Paula Ferreira", tela);
            // The 10-day schedule from 07/04 to 16/04 leaves 30 − 10 = 20 days. The deadline is
            // 31/01/2025 plus one year, or 31/01/2026.
            Assert.Contains("text: Período aquisitivo 01/02/2024 a 31/01/2025", tela);
            Assert.Contains("text: Dias disponíveis para programação: 20 dias", tela);
            Assert.Contains("text: As férias devem ser usufruídas até 31/01/2026", tela);
            Assert.Contains("row 1: De 07/04/2025 até 16/04/2025", tela);
        }

        [Fact]
        public void ScheduleVacationFromTheWorkerList()
        {
            Entrar();
            var tela = Fazer("menu", "tap FÉRIAS");
            Assert.Contains("page: TelaListaTrabalhadoresFerias", tela);
            Assert.Contains("José Carlos Lima", tela);
            tela = Fazer("tap Ana Paula Ferreira", "tap Programar Férias");
            Assert.Contains("text: É possivel programar até 20 dias de férias", tela);
            // 10 days from 05/05 end on 14/05, counting the first day, and leave 20 − 10 = 10. The
            // payment date is stored two days before the start, 03/05.
            tela = Fazer("type 0 10", "pick DataInicioFerias 05/05/2025", "tap Salvar");
            Assert.Contains("alert message: Deseja realmente programar as férias?", tela);
            Assert.Contains("alert message: Férias programadas com sucesso!", Fazer("answer Sim"));
            tela = Fazer("answer OK");
            Assert.Contains("page: TelaListaProgramacoesFerias", tela);
            Assert.Contains("text: Dias disponíveis para programação: 10 dias", tela);
            Assert.Contains("row 2: De 05/05/2025 até 14/05/2025", tela);
            Assert.Contains(Contrato(1001).Ferias, f => f.Inicio == new DateTime(2025, 5, 5) && f.Dias == 10 && f.DataPagamento == new DateTime(2025, 5, 3));
        }

        [Fact]
        public void DeleteAVacationSchedule()
        {
            Entrar();
            // Tapping the schedule's icon and answering "Sim" removes the fixture's only schedule,
            // so all 30 days are available again.
            var tela = Fazer("menu", "tap FÉRIAS", "tap Ana Paula Ferreira", "tap \\uf2ed");
            Assert.Contains("alert message: Deseja realmente excluir esta programação de férias?", tela);
            tela = Fazer("answer Sim");
            Assert.DoesNotContain("07/04/2025", tela);
            Assert.Contains("text: Dias disponíveis para programação: 30 dias", tela);
            Assert.Empty(Contrato(1001).Ferias);
        }

        [Fact]
        public void VacationReceiptIsShownAsPdf()
        {
            Entrar();
            var tela = Fazer("menu", "tap FÉRIAS", "tap Ana Paula Ferreira", "tap Emitir Recibo");
            // The receipt file is named after schedule id 8001.
            Assert.Equal("reciboFerias8001.pdf", Pdf(tela));
        }

        [Fact]
        public void IncomeStatementByYear()
        {
            Entrar();
            var tela = Fazer("menu", "tap INFORME DE RENDIMENTOS");
            // The picker defaults to 2024 among three years, and the dismissed worker's row
            // carries its label.
            Assert.Contains("picker: pckAnoInforme = 2024 [2024 | 2023 | 2022]", tela);
            Assert.Contains("row 1: [Ana Paula Ferreira]", tela);
            Assert.Contains("row 3: [Rita de Cássia Alves | Trabalhador Desligado]", tela);
            Assert.Equal("informeredimento503.pdf", Pdf(Fazer("tap Rita de Cássia Alves")));
            // 2023 has no statement, so the message replaces the worker list.
            tela = Fazer("pick Ano do Informe 2023");
            Assert.Contains("text: Não existe informe de rendimentos para este ano.", tela);
            Assert.DoesNotContain("Ana Paula Ferreira", tela);
        }
    }
}

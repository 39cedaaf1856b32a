/*
 * Checks the salary-adjustment checks and their order, and the vacation day count and deadline, by
 * scripting the app against the fake server's contracts. `PeriodosQuaseUsados` rewrites two
 * contracts before `Entrar`, so the app loads nearly spent periods.
 */
extern alias servidor;
using eSocialEmpregador.Utils;
using servidor::Servidor;
using Xunit;

namespace eSocialEmpregador.Tests
{
    /// <summary>The rules under the salary and vacation jobs: the salary checks and their order, the
    /// vacation day counts, the deadline (end of the acquisition period + 1 year) and their order.</summary>
    public class RegrasSalarioFeriasTests : Ambiente
    {
        /// <summary>
        /// Alert texts matched as substrings of the screen.
        /// </summary>
        const string DataInvalida = "alert message: A data para alteração de salário não é uma data válida.";
        const string ValorInvalido = "alert message: O novo valor de salário não é um valor válido.";

        /// <summary>
        /// `Single` throws if the fixture lacks the contract, failing the test at once.
        /// </summary>
        Contrato Contrato(long id) => Estado.Dados.Contratos.Single(c => c.IdContrato == id);

        /// <summary>Ana's period ends on 29/02/2024 with 1 day left; José has used all 30.</summary>
        void PeriodosQuaseUsados()
        {
            // The period ends 29/02/2024, and 29 days are already scheduled, so 30 − 29 leaves 1.
            // The deadline is the end plus one year: 2025 has no 29 February, so it becomes
            // 28/02/2025.
            var ana = Contrato(1001);
            ana.PeriodoAquisitivo = new PeriodoAquisitivo { Id = 7001, Inicio = new DateTime(2023, 3, 1), Fim = new DateTime(2024, 2, 29) };
            ana.Ferias = new List<FeriasProgramada> { new FeriasProgramada { Id = 8001, Inicio = new DateTime(2024, 4, 1), Dias = 29, DataPagamento = new DateTime(2024, 3, 30) } };
            // Contract 1002 has 20 days taken plus 10 sold, making 30, so none are left.
            Contrato(1002).Ferias = new List<FeriasProgramada> { new FeriasProgramada { Id = 8002, Inicio = new DateTime(2025, 3, 10), Dias = 20, DiasVendidos = 10, DataPagamento = new DateTime(2025, 3, 8) } };
        }

        [Fact]
        public void AdjustmentChecksDateEmptyZeroAndSameSalaryInThatOrder()
        {
            // Order traced: an empty date gives the date alert, and a date with no value gives the
            // value alert. 0 gives the value alert, and 151800 (1.518,00, the current salary)
            // gives the same-salary alert. 160000 reaches the confirmation, and answering "Não"
            // keeps 1518.
            Entrar();
            Fazer("menu", "tap REAJUSTAR SALÁRIO", "tap Ana Paula Ferreira");
            Assert.Contains(DataInvalida, Fazer("tap Salvar"));
            Assert.Contains(ValorInvalido, Fazer("answer OK", "type dd/mm/aaaa 01/04/2025", "tap Salvar"));
            Assert.Contains(ValorInvalido, Fazer("answer OK", "type R$ 0,00 0", "tap Salvar"));
            Assert.Contains("alert message: O novo salário é igual ao salário atual. Favor digitar um novo salário diferente do salário atual.",
                Fazer("answer OK", "type R$ 0,00 151800", "tap Salvar"));
            Assert.Contains("Confirma a alteração?", Fazer("answer OK", "type R$ 0,00 160000", "tap Salvar"));
            Assert.Contains("page: TelaReajustarSalario", Fazer("answer Não"));
            Assert.Equal(1518m, Contrato(1001).Salario);
        }

        [Fact]
        public void AdjustmentDateOnlyAsDayMonthYear()
        {
            // Only two-digit day and month, a four-digit year, slashes and a real calendar date
            // pass; 31/02, unpadded parts, ISO order and empty text fail.
            Assert.True(UtilData.IsDate("01/04/2025"));
            Assert.False(UtilData.IsDate("31/02/2025"));
            Assert.False(UtilData.IsDate("1/4/2025"));
            Assert.False(UtilData.IsDate("2025-04-01"));
            Assert.False(UtilData.IsDate(""));
        }

        [Fact]
        public void RemainingDaysAndThePeriodsDeadline()
        {
            PeriodosQuaseUsados();
            Entrar();
            var tela = Fazer("menu", "tap FÉRIAS", "tap Ana Paula Ferreira");
            // The trailing "\n" proves the singular "dia" for 1. With 0 the plural is used and
            // "Programar Férias" is hidden.
            Assert.Contains("text: Dias disponíveis para programação: 1 dia\n", tela);
            Assert.Contains("text: As férias devem ser usufruídas até 28/02/2025", tela);
            Assert.Contains("tap: Programar Férias", tela);
            tela = Fazer("back", "tap José Carlos Lima");
            Assert.Contains("text: Dias disponíveis para programação: 0 dias", tela);
            Assert.DoesNotContain("Programar Férias", tela);
        }

        [Fact]
        public void DeadlineIsCheckedBeforeTheDayLimit()
        {
            PeriodosQuaseUsados();
            Entrar();
            // Asks for 2 days while only 1 is left.
            Fazer("menu", "tap FÉRIAS", "tap Ana Paula Ferreira", "tap Programar Férias", "type 0 2");
            // Ending on the deadline itself is not past it.
            var tela = Fazer("pick DataInicioFerias 27/02/2025", "tap Salvar");
            Assert.Contains("alert message: Programação de férias não concluída: o número de dias de férias deve ser igual ou inferior a 1.", tela);
            // Starting 28/02, the last day is 01/03, past the deadline, so the warning comes
            // first. Answering "Sim" then hits the day limit, and no schedule is added.
            tela = Fazer("answer OK", "pick DataInicioFerias 28/02/2025", "tap Salvar");
            Assert.Contains("alert message: Atenção: o período selecionado ultrapassa a data limite em que as férias devem ser usufruídas. Os dias de férias programados após essa data serão pagos em dobro. Confirma a programação de férias?", tela);
            Assert.Contains("o número de dias de férias deve ser igual ou inferior a 1.", Fazer("answer Sim"));
            Assert.Single(Contrato(1001).Ferias);
        }
    }
}

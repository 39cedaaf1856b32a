/*
 * Tests the payroll screens end to end: each test signs in, moves by tapping labels or glyph
 * buttons, and checks both the rendered lines and the server's payroll records in Estado.Dados.
 * Some tests change those records before or between commands (a salary for José, a payment, the
 * current month), and the change shows only on the next screen the app loads. Two tests swap the
 * server for one that gives a fixed JSON body to every request, to reach answers the start data
 * does not give.
 */
extern alias servidor;
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using Xunit;
using Folha = servidor::Servidor.Folha;
using Item = servidor::Servidor.Item;
using Pagamento = servidor::Servidor.Pagamento;

namespace eSocialEmpregador.Tests
{
    /// <summary>The payroll jobs (JOBS §6, §8, §9, §10, §12, §13), one test each.</summary>
    public class FolhaTests : Ambiente
    {
        /// <summary>
        /// Buttons that show only a glyph are tapped by its escaped code, and a "#n" suffix picks
        /// the nth control with that label, as in "tap Emitir recibo #2".
        /// </summary>
        const string Anterior = @"tap \uf104", Proximo = @"tap \uf105", Folha13 = @"tap \uf061 #1", FolhaDezembro = @"tap \uf061 #2";

        /// <summary>
        /// Single throws when the month is missing or listed twice, so wrong start data fails the
        /// test at once.
        /// </summary>
        Folha Folha(string competencia) => Estado.Dados.Folhas.Single(f => f.Competencia == competencia);

        /// <summary>Gives José (1002) his March salary, so that every active worker has pay.</summary>
        void PagarJose() => Folha("202503").Remuneracoes[1002] = new List<Item> { new Item { Rubrica = "eSocial1000", Valor = 1800.00m } };

        [Fact]
        public void MenuCurrentPayrollOpensTheServersCurrentMonth()
        {
            Entrar();
            // Moving to February first means the menu item has to bring March back, instead of
            // merely leaving the screen as it was.
            Assert.Contains("text: Fevereiro", Fazer(Anterior));
            var tela = Fazer("menu", "tap INÍCIO-FOLHA ATUAL");
            Assert.Contains("page: TelaFolhaPagamento", tela);
            Assert.Contains("text: Março", tela);
            Assert.Contains("text: EM EDIÇÃO", tela);
        }

        [Fact]
        public void DecemberOffersThe13thAndTheDecemberPayroll()
        {
            Entrar();
            // The month is changed after sign-in, so only the menu item's new read of the current
            // month can bring up the December choice.
            Estado.Dados.CompetenciaAtual = "202412";
            var tela = Fazer("menu", "tap INÍCIO-FOLHA ATUAL");
            Assert.Contains("page: TelaSelecionarFolhaDezembro", tela);
            Assert.Contains("text: Folha 13º Salário", tela);
            // FolhaDezembro is the second arrow button on the choice screen; to open the 13th
            // payroll afterwards, the test goes back through the menu and picks the first arrow.
            tela = Fazer(FolhaDezembro);
            Assert.Contains("text: Dezembro", tela);
            Assert.Contains("R$ 3.067,28", tela);
            tela = Fazer("menu", "tap INÍCIO-FOLHA ATUAL", Folha13);
            Assert.Contains("text: Décimo Terceiro", tela);
            Assert.Contains("R$ 3.212,00", tela);
        }

        [Fact]
        public void MonthsPayrollMovesToThePreviousAndNextMonth()
        {
            var tela = Entrar();
            // Lines of the screen dump are joined by "\n", so the label and its amount must be on
            // consecutive lines.
            Assert.Contains("text: TOTAL LÍQUIDO\ntext: R$ 1.426,92", tela);
            tela = Fazer(Anterior);
            Assert.Contains("text: Fevereiro\ntext: |\ntext: 2025", tela);
            Assert.Contains("text: ENCERRADA", tela);
            // February's total is the sum of both nets: 1.426,92 for Ana plus 1.881,82 for José
            // gives 3.308,74.
            Assert.Contains("row 2: José Carlos Lima | Valor líquido | R$ 1.881,82 | [Emitir recibo]", tela);
            Assert.Contains("text: TOTAL LÍQUIDO\ntext: R$ 3.308,74", tela);
            Assert.Contains("button: Reabrir folha", tela);
            // Going forward from February lands back on March, the open month.
            tela = Fazer(Proximo);
            Assert.Contains("text: Março", tela);
            Assert.Contains("text: EM EDIÇÃO", tela);
        }

        [Fact]
        public void WorkersCarouselShowsPayItemsAndMovesBetweenWorkers()
        {
            Entrar();
            var tela = Fazer("tap Ana Paula Ferreira");
            Assert.Contains("page: TelaPrincipal", tela);
            Assert.Contains("title: Folha de Março | 2025", tela);
            // Ana's March net is 1.518,00 salary minus 91,08 transport deduction, which gives
            // 1.426,92; the 65,00 Salário-Família under INSS benefits is not part of it.
            Assert.Contains("text: VENCIMENTOS\ntext: R$\ntext: Salário\ntext: 1.518,00", tela);
            Assert.Contains("text: DESCONTOS\ntext: R$\ntext: Vale-Transporte - Desconto\ntext: 91,08", tela);
            Assert.Contains("text: BENEFÍCIOS INSS\ntext: R$\ntext: Salário-Família\ntext: 65,00", tela);
            Assert.Contains("text: Valor Líquido\ntext: R$ 1.426,92", tela);
            tela = Fazer(Proximo);
            Assert.Contains("text: José Carlos Lima", tela);
            // José has no March pay items in the start data, so his net is zero; only PagarJose
            // gives him a salary.
            Assert.Contains("text: Valor Líquido\ntext: R$ 0,00", tela);
            Assert.Contains("text: Ana Paula Ferreira", Fazer(Anterior));
        }

        [Fact]
        public void EditingPayItemsSavesThemAndShowsTheNewNet()
        {
            Entrar();
            var tela = Fazer("tap Ana Paula Ferreira", "tap Editar");
            Assert.Contains("title: Edição da Folha de Março | 2025", tela);
            Assert.Contains("entry: SalarioValor = R$ 1.518,00", tela);
            // Entries take cents: 160000 becomes 1.600,00 and 5000 becomes 50,00, as the saved
            // 1600.00 and 50.00 below confirm.
            tela = Fazer("tap OK", "type SalarioValor 160000", "type FaltasValor 5000", "tap Salvar");
            Assert.Contains("page: TelaPrincipal", tela);
            Assert.Contains("text: Faltas\ntext: 50,00", tela);
            // The new net is 1.600,00 minus 50,00 absences minus 91,08 transport, which gives
            // 1.458,92.
            Assert.Contains("text: Valor Líquido\ntext: R$ 1.458,92", tela);
            // The server stores pay items per worker id (1001 is Ana) and per rubric code, with
            // eSocial1000 for salary and eSocial5060 for absences.
            var itens = Folha("202503").Remuneracoes[1001];
            Assert.Equal(1600.00m, itens.Single(i => i.Rubrica == "eSocial1000").Valor);
            Assert.Equal(50.00m, itens.Single(i => i.Rubrica == "eSocial5060").Valor);
        }

        [Fact]
        public void ReceiptOfAWorkerIsSavedAndShown()
        {
            Entrar();
            // Row 2 is José in February, and the saved receipt file is named after his id 1002.
            Fazer(Anterior, "tap Emitir recibo #2");
            var pdf = Path.Combine(Dados, "recibo1002.pdf");
            Assert.Contains("pdf shown: " + pdf, Telefone.Pedidos);
            // The file is read as text only to check the PDF header.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
        }

        [Fact]
        public void AmountsPaidShowEachPaymentsPartsAndTotal()
        {
            Entrar();
            var tela = Fazer("tap Ver pagamentos");
            // With no payments there is only the alert; adding one to the server record and
            // tapping again shows the app fetches payments on each tap.
            Assert.Contains("alert message: Não foi localizado nenhum valor pago até o momento para esta competência.", tela);
            // Each array holds a code, the principal and two charges: the third items add up to
            // JUROS (1.50 + 0.50 = 2,00) and the fourth to MULTA (2.00 + 0 = 2,00), and the total
            // is 100 + 50 + 2 + 2 = 154,00.
            Folha("202503").Pagamentos.Add(new Pagamento { Data = new DateTime(2025, 4, 10), Itens = new List<decimal[]> { new[] { 1082m, 100.00m, 1.50m, 2.00m }, new[] { 1138m, 50.00m, 0.50m, 0m } } });
            tela = Fazer("answer OK", "tap Ver pagamentos");
            Assert.Contains("page: TelaValoresPagos", tela);
            Assert.Contains("title: Folha de Março | 2025", tela);
            Assert.Contains("row 1: R$ | CP SEGURADOS – EMPREGADO DOMÉSTICO | 100,00 | CP PATRONAL – EMPREGADO DOMÉSTICO | 50,00 | JUROS  | 2,00 | MULTA  | 2,00 | Total: | R$ 154,00", tela);

            // A payment sent without its breakdown shows its principal alone.
            var semPartes = new RdocResult { Codigo = 1, Rdocs = new[] { new Rdoc { DataPagamento = "2025-04-10", ValorPrincipal = 150.00m, ListaDesmembramentos = null } },
                ListaTotalDesmembramento = new List<Desmembramento> { new Desmembramento { Codigo = 1082 } } };
            // From here every request, in this test only, gets this fixed body; the using
            // declaration stops and disposes the replacement when the test ends.
            using var outro = TrocarServidor(200, Duplo(semPartes));
            // The test goes back before tapping again so the payments page loads anew from the
            // replaced server; with no breakdown, the charges show as 0,00 and the total is the
            // principal alone.
            Assert.Contains("row 1: R$ | JUROS  | 0,00 | MULTA  | 0,00 | Total: | R$ 150,00", Fazer("back", "tap Ver pagamentos"));
        }

        [Fact]
        public void ClosingThePayrollGivesThePaymentSlip()
        {
            // José must have pay before sign-in, because closing needs every active worker paid.
            PagarJose();
            Entrar();
            Assert.Contains("alert message: Deseja realmente encerrar a folha?", Fazer("tap Encerrar folha"));
            var tela = Fazer("answer Confirmar");
            Assert.Contains("text: ENCERRADA", tela);
            Assert.Contains("alert message: O código de barras do DAE foi copiado para a área de transferência", tela);
            // The DAE barcode goes to the phone's clipboard first, and the DAE PDF is shown only
            // after the alert is answered.
            Assert.Equal("858000000912450328202503", Telefone.AreaDeTransferencia);
            Fazer("answer OK");
            Assert.Contains("pdf shown: " + Path.Combine(Dados, "dae.pdf"), Telefone.Pedidos);
            // The server record changes too, not only the status line on screen.
            Assert.Equal((int)EnumSituacaoFolha.Encerrado, Folha("202503").Situacao);
        }

        [Fact]
        public void ReopeningAClosedPayroll()
        {
            Entrar();
            // Only the closed February offers reopening, so the test moves back one month first.
            var tela = Fazer(Anterior, "tap Reabrir folha");
            Assert.Contains("alert message: Deseja realmente reabrir a folha?", tela);
            tela = Fazer("answer Confirmar");
            Assert.Contains("text: REABERTA", tela);
            Assert.Contains("button: Encerrar folha", tela);
            Assert.DoesNotContain("button: Reabrir folha", tela);
            Assert.Equal((int)EnumSituacaoFolha.Reaberto, Folha("202502").Situacao);
        }

        [Fact]
        public void PreviousMonthsListPagesBackAndOpensAMonthAndItsPayments()
        {
            Entrar();
            var tela = Fazer("menu", "tap FOLHAS-MESES ANTERIORES");
            Assert.Contains("page: TelaFolhaMesesAnteriores", tela);
            Assert.Contains("row 1: [Março | 2025 | Em Edição | R$ 0,00]", tela);
            // The first page ends before October; Carregar mais appends older months, with October
            // 2024 as row 7.
            Assert.Contains("row 3: Janeiro | 2025 | Encerrada | Total Pago | (sem encargos) | R$ 912,45 | [Ver Pagamentos]", tela);
            Assert.DoesNotContain("Outubro", tela);
            Assert.Contains("row 7: Outubro | 2024 | Encerrada", Fazer("tap Carregar mais"));
            // Picking a year limits the list to that year, so December 2024 becomes row 1 and
            // March 2025 drops out.
            tela = Fazer("pick pckAnoInforme 2024");
            Assert.Contains("row 1: Dezembro | 2024 | Encerrada | Total Pago | (sem encargos) | R$ 883,30 | [Ver Pagamentos]", tela);
            Assert.DoesNotContain("Março | 2025", tela);
            tela = Fazer("tap Ver Pagamentos #1");
            Assert.Contains("title: Folha de Dezembro | 2024", tela);
            // December's total adds the charges to the 883,30 paid without them: 883,30 + 5,24 +
            // 5,17 = 893,71.
            Assert.Contains("| JUROS  | 5,24 | MULTA  | 5,17 | Total: | R$ 893,71", tela);
            tela = Fazer("back", "tap Novembro");
            Assert.Contains("page: TelaFolhaPagamento", tela);
            // A dismissed worker shows a termination value instead of a net, and the page totals
            // those under TOTAL RESCISÃO.
            Assert.Contains("row 3: [Rita de Cássia Alves | Valor da rescisão | R$ 2.385,40 | Desligado]", tela);
            Assert.Contains("text: TOTAL RESCISÃO\ntext: R$ 2.385,40", tela);

            // No earlier month at all: an empty list, with no error and nothing more to load.
            using var outro = TrocarServidor(200, Duplo(new ListarCompetenciaResult { Codigo = 1 }));
            // The replacement answers with Codigo 1 and no months, so the reloaded list is empty.
            tela = Fazer("menu", "tap FOLHAS-MESES ANTERIORES");
            Assert.Contains("list: lvFolha (empty)", tela);
            Assert.DoesNotContain("alert", tela);
            Assert.DoesNotContain("Carregar mais", tela);
        }
    }
}

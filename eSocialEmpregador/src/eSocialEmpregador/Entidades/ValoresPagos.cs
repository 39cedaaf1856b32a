/*
 * Extends RdocResult with a payment date string, a total and a list of description and value rows,
 * plus formatted views of the date and the total for display.
 */
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.Utils;
using System.Collections.Generic;
using eSocialEmpregador.EntidadesSimplificadas.DTO;

namespace eSocialEmpregador.Entidades
{
    public class ValoresPagos : RdocResult
    {
        public string DtPagamento { get; set; }

        public decimal TotalPago { get; set; }

        public IList<DynamicGridViewItemDTO> ListaDesmembramentosDescValor { get; set; }


        public string TotalPagoFormatado
        {
            get
            {
                return UtilFormatacao
                    .FormataNumeroComMoeda(this.TotalPago);
            }
        }

        public string DtPagamentoFormatado
        {
            get
            {
                // The converted date always carries a fixed "Data de Pagamento: " prefix.
                return "Data de Pagamento: " + UtilData.ConverteDataYYYYMMDDParaDDMMYYYYSeparadorBarra(this.DtPagamento);
            }
        }
    }
}

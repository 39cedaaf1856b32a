/*
 * Holds one employee's pay data split into three lists of RubricaPagamentos: vencimentos,
 * descontos and informativa. Each list has a matching read-only projection into description and
 * formatted-value pairs for display. Totals and the payment date are stored as raw values, and
 * each has a formatted string property that is computed on read.
 */
using ESocial.Web.Servicos.Entidades;
using eSocialEmpregador.EntidadesSimplificadas.DTO;
using eSocialEmpregador.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace eSocialeEmpregador.EntidadesSimplificadas
{
    public class Empregado
    {
        public string Nome { get; set; }
        public long IdContrato { get; set; }
        public IList<RubricaPagamentos> ListaVencimentos { get; set; }
        /// <summary>
        /// Rebuilt as a new list on every read, and null, not empty, when ListaVencimentos is null;
        /// the two matching properties below behave the same way.
        /// </summary>
        public IList<DynamicGridViewItemDTO> ListaVencimentosDescValor => 
            this.ListaVencimentos?.Select(x => new DynamicGridViewItemDTO { Descricao = x.DscRubrica, ValorFormatado = x.VlrRubricaFormatado }).ToList();
        public IList<RubricaPagamentos> ListaDescontos { get; set; }
        public IList<DynamicGridViewItemDTO> ListaDescontosDescValor =>
            this.ListaDescontos?.Select(x => new DynamicGridViewItemDTO { Descricao = x.DscRubrica, ValorFormatado = x.VlrRubricaFormatado }).ToList();
        public IList<RubricaPagamentos> ListaInformativa { get; set; }
        public IList<DynamicGridViewItemDTO> ListaInformativaDescValor =>
            this.ListaInformativa?.Select(x => new DynamicGridViewItemDTO { Descricao = x.DscRubrica, ValorFormatado = x.VlrRubricaFormatado }).ToList();
        public bool IsVisibleVencimento { get; set; }
        public bool IsVisibleDesconto { get; set; }
        public bool IsVisibleInformativa { get; set; }
        /// <summary>
        /// Totals are stored values set by the caller; nothing here sums the lists, so the totals
        /// can disagree with them.
        /// </summary>
        public decimal VlrTotalVencimentos { get; set; }
        public string VlrTotalVencimentosFormatado => UtilFormatacao.FormataNumeroSemMoeda(this.VlrTotalVencimentos);
        public decimal VlrTotalDescontos { get; set; }
        public string VlrTotalDescontosFormatado => UtilFormatacao.FormataNumeroSemMoeda(this.VlrTotalDescontos);
        public decimal VlrTotalInformativa { get; set; }
        public string VlrTotalInformativaFormatado => UtilFormatacao.FormataNumeroSemMoeda(this.VlrTotalInformativa);
        public decimal VlrTotalLiquido { get; set; }
        public string VlrTotalLiquidoFormatado => UtilFormatacao.FormataNumeroComMoeda(this.VlrTotalLiquido);
        public DateTime DtPagamento { get; set; }
        /// <summary>
        /// In a custom format, / stands for the current culture's date separator, so the text can
        /// vary by culture. If the date is never set, the default DateTime prints as 01/01/0001.
        /// </summary>
        public string DtPagamentoFormatado => "Data de Pagamento: " + DtPagamento.ToString("dd/MM/yyyy");
        public Empregado() { }
    }

    public class RubricaPagamentos
    {
        public string Codigo { get; set; }
        public string DscRubrica { get; set; }
        public decimal VlrRubrica { get; set; }
        public TipoRubrica TpRubrica { get; set; }
        public string VlrRubricaFormatado => UtilFormatacao.FormataNumeroSemMoeda(this.VlrRubrica);
        public RubricaPagamentos() { }
    }
}

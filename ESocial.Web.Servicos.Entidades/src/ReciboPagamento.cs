/*
 * Holds one payslip: totals, advance and vacation figures, the payment date, its rubric lines and
 * flags marking the receipt kind. Under Newtonsoft.Json only DataPagamento and Rubricas are
 * serialized, and the rest is JsonIgnore.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace ESocial.Web.Servicos.Entidades
{
    public class ReciboPagamento
    {
        [JsonIgnore]
        public decimal ValorINSS { get; set; }
        [JsonIgnore]
        public decimal SalarioFamilia { get; set; }
        [JsonIgnore]
        public decimal ValorLiquido { get; set; }
        [JsonIgnore]
        public decimal TotalDescontos { get; set; }
        [JsonIgnore]
        public decimal TotalVencimentos { get; set; }
        [JsonIgnore]
        public decimal ValorIRAdiantamento { get; set; }
        [JsonIgnore]
        public decimal ValorDescontadoAdiantamento { get; set; }
        [JsonIgnore]
        public DateTime? DataInicioGozoFerias { get; set; }
        [JsonIgnore]
        public decimal ValorLiquidoAdiantamento { get; set; }
        public DateTime DataPagamento { get; set; }
        /// <summary>
        /// The empty constructor leaves this null until it is assigned, unlike other entities here
        /// that start their lists empty.
        /// </summary>
        public List<RemuneracaoRubrica> Rubricas { get; set; }
        /// <summary>
        /// The four kind flags are independent booleans, so nothing here stops several from being
        /// true at once.
        /// </summary>
        [JsonIgnore]
        public bool ReciboPagamentoDesligamento { get; set; }
        [JsonIgnore]
        public bool ReciboPagamentoMensal { get; set; }
        [JsonIgnore]
        public bool ReciboPagamentoAdiantamentoFerias { get; set; }
        [JsonIgnore]
        public bool ReciboPagamentoAdiantamento { get; set; }
        [JsonIgnore]
        public bool ReciboEnviado { get; set; }
        [JsonIgnore]
        public string IdReciboPagamento { get; set; }
        /// <summary>
        /// Nullable, as is DataInicioGozoFerias, so either can be left unset.
        /// </summary>
        [JsonIgnore]
        public int? QuantidadeDiasFerias { get; set; }

        public ReciboPagamento()
        {
        }
    }
}

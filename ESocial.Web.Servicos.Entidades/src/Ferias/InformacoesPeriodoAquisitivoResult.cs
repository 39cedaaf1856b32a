/*
 * Result holding one acquisition period's dates, its remaining and sellable day counts, and its
 * scheduled vacation periods, along with the ModelResult status fields.
 */
namespace ESocial.Web.Servicos.Entidades.Ferias
{
    using ESocial.Web.Servicos.Entidades.Result;
    using System;
    using System.Collections.Generic;

    public class InformacoesPeriodoAquisitivoResult : ModelResult
    {
        public long IdPeriodoAquisitivo { get; set; }

        public DateTime InicioPeriodoAquisitivo { get; set; }

        public DateTime FimPeriodoAquisitivo { get; set; }

        public int QuantidadeDiasRestantes { get; set; }

        public int QuantidadeDiasDisponiveisVenda { get; set; }

        public DateTime DataTerminoUltimoPeriodoUsufruido { get; set; }

        public DateTime DataInicioUltimoPeriodoUsufruido { get; set; }

        /// <summary>
        /// Nothing in this class sets this list, so it stays null until a caller assigns one.
        /// </summary>
        public List<PeriodoFeriasResult> PeriodosFerias { get; set; }

        public bool ExistePeriodoAquisitivoVencidoSemGozo { get; set; }
    }
}

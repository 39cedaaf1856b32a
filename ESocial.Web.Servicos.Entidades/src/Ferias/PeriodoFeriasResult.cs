/*
 * One scheduled vacation period with its dates, sold days and amounts; it is the element type of
 * InformacoesPeriodoAquisitivoResult.PeriodosFerias.
 */
namespace ESocial.Web.Servicos.Entidades.Ferias
{
    using System;

    public class PeriodoFeriasResult
    {
        public DateTime DataInicio { get; set; }

        public DateTime DataFim { get; set; }

        public int DiasVendidos { get; set; }

        public decimal ValorDaVenda { get; set; }

        public decimal ValorTotal { get; set; }

        public DateTime DataLimitePagtoAntecipacao { get; set; }

        public int Tipo { get; set; }

        public long IdProgramacao { get; set; }
    }
}

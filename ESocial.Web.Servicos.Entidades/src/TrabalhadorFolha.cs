/*
 * One worker's row in a payroll period, with the per-period status, the worker's own status and
 * the remuneration. JSON output keeps IdContrato, Nome, both statuses, RemuneracaoWeb and
 * TeveAfastamentoComRepercussaoNaCompetencia, and drops the rest.
 */
namespace ESocial.Web.Servicos.Entidades
{
    using Newtonsoft.Json;

    public class TrabalhadorFolha
    {
        public TrabalhadorFolha() { }

        public long IdContrato { get; set; }

        public string Nome { get; set; }

        [JsonIgnore]
        public string Cpf { get; set; }

        public EnumSituacaoFolhaTrabalhador Situacao { get; set; }

        public EnumSituacaoTrabalhador SituacaoTrabalhador { get; set; }

        /// <summary>
        /// This decimal is hidden from JSON while RemuneracaoWeb is written, so JSON readers see
        /// only the latter.
        /// </summary>
        [JsonIgnore]
        public decimal Remuneracao { get; set; }

        public RemuneracaoWeb RemuneracaoWeb { get; set; }

        [JsonIgnore]
        public bool PagamentoEnviado { get; set; }

        [JsonIgnore]
        public bool Rascunho { get; set; }

        [JsonIgnore]
        public bool TrabalhadorAfastado { get; set; }

        [JsonIgnore]
        public string ControllerRemuneracao { get; set; }

        [JsonIgnore]
        public bool FolhaEnviadaPeloGeral { get; set; }

        public bool TeveAfastamentoComRepercussaoNaCompetencia { get; set; }
    }
}

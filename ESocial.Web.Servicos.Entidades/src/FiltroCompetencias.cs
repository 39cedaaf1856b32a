/*
 * Holds the filter and view state for one payroll competence: the month, the thirteenth-salary
 * flag, sheet and worker situations, employer-kind flags and the worker lists to show. Under
 * Newtonsoft.Json only the competence date and text, DecimoTerceiro, the two situation values, the
 * four worker lists, the leave flag and ValorDAE are serialized, and the rest are JsonIgnore.
 * There is no constructor, so every list starts null until a caller assigns it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ESocial.Web.Servicos.Entidades
{
    public class FiltroCompetencias
    {
        [JsonIgnore]
        public bool ExisteSomenteBeneficiosINSS { get; set; }
        [JsonIgnore]
        public int Categoria { get; set; }
        [JsonIgnore]
        public string SituacaoCompetencia { get; set; }
        public bool DecimoTerceiro { get; set; }
        /// <summary>
        /// Nullable, so it holds three states: true, false, or null when never assigned.
        /// </summary>
        [JsonIgnore]
        public bool? DesligamentoRetroativo { get; set; }
        /// <summary>
        /// Stored separately from PrimeiroDiaCompetencia, UltimoDiaCompetencia and the Competencia
        /// string, and nothing here derives one from another, so callers must keep them in step.
        /// </summary>
        public DateTime DataCompetencia { get; set; }
        [JsonIgnore]
        public DateTime UltimoDiaCompetencia { get; set; }
        [JsonIgnore]
        public bool ExisteSomenteIRPF { get; set; }
        [JsonIgnore]
        public bool PermiteEnvioRemuneracaoTrabalhadores { get; set; }
        [JsonIgnore]
        public bool NaoExibeInformacoesDevidoAoGeral { get; set; }
        [JsonIgnore]
        public bool ExistemRemuneracoesEnviadasPorNaoSimplificado { get; set; }
        public EnumSituacaoFolha SituacaoFolha { get; set; }
        [JsonIgnore]
        public string SufixoController { get; set; }
        [JsonIgnore]
        public DateTime PrimeiroDiaCompetencia { get; set; }
        [JsonIgnore]
        public bool EhEmpregadorMEI { get; set; }
        [JsonIgnore]
        public string UrlRetorno { get; set; }
        [JsonIgnore]
        public int QuantidadeEventosEnviados { get; set; }
        [JsonIgnore]
        public string AnoFiltrado { get; set; }
        public string Competencia { get; set; }
        [JsonIgnore]
        public EnumSituacaoFolha SituacaoFiltrada { get; set; }
        public List<TrabalhadorFolha> ListaTrabalhadorFolha { get; set; }
        [JsonIgnore]
        public bool EhEmpregadorDomestico { get; set; }
        [JsonIgnore]
        public List<int> ListaTrabalhadorFolhaContrato { get; set; }
        public List<KeyValuePair<long, string>> ListaTrabalhadores { get; set; }
        /// <summary>
        /// Pairs a long key with a worker situation; as a KeyValuePair it serializes as Key and
        /// Value fields.
        /// </summary>
        public List<KeyValuePair<long, EnumSituacaoFolhaTrabalhador>> ListaSituacoes { get; set; }
        public EnumSituacaoFolhaTrabalhador SituacaoTrabalhadorFiltrada { get; set; }
        [JsonIgnore]
        public bool MostrarFormFiltro { get; set; }
        public bool TeveAfastamentoComRepercussaoNaCompetencia { get; set; }
        public List<TrabalhadorDesligadoFolhaResumida> TrabalhadoresDesligados { get; set; }
        [JsonIgnore]
        public List<long> ListaIdContratosCategoriaDiferente101 { get; set; }

        /// <summary>
        /// Valor do DAE para fechamento de folha
        /// </summary>
        public decimal ValorDAE { get; set; }
    }
}

/*
 * Holds one worker's contract, registration and dismissal data as a flat set of properties.
 * Newtonsoft.Json skips every member marked JsonIgnore, so serializing this class writes only
 * IdTrabalhador and Nome. Every other value is seen only by code that reads the object directly.
 */
namespace ESocial.Web.Servicos.Entidades.DadosTrabalhador
{
    using Newtonsoft.Json;
    using System;

    public class InformacoesTrabalhador
    {
        public long IdTrabalhador { get; set; }

        [JsonIgnore]
        public long? IdContratoCVinculo { get; set; }

        [JsonIgnore]
        public long? IdContratoSVinculo { get; set; }

        [JsonIgnore]
        public string Matricula { get; set; }

        [JsonIgnore]
        public string CodCategoria { get; set; }

        [JsonIgnore]
        public string Categoria { get; set; }

        [JsonIgnore]
        public string CodEstabelecimento { get; set; }

        [JsonIgnore]
        public string Estabelecimento { get; set; }

        [JsonIgnore]
        public string Situacao { get; set; }

        /// <summary>
        /// Dates are kept as strings, so no format or range check happens here; DataDesligamento is
        /// handled the same way.
        /// </summary>
        [JsonIgnore]
        public string DataAdm { get; set; }

        [JsonIgnore]
        public string DataDesligamento { get; set; }

        [JsonIgnore]
        public long IdEventoDesligamento { get; set; }

        [JsonIgnore]
        public bool DeveGerarGuiaRecisoria { get; set; }

        [JsonIgnore]
        public bool ExisteRascunhoDesligamento { get; set; }

        [JsonIgnore]
        public string UrlFolhaMesRescisao { get; set; }

        public string Nome { get; set; }

        [JsonIgnore]
        public string Cpf { get; set; }

        [JsonIgnore]
        public bool Vinculo { get; set; }

        [JsonIgnore]
        public int QuantidadeDependentesIRRF { get; set; }

        [JsonIgnore]
        public int QuantidadeDependentesSF { get; set; }

        [JsonIgnore]
        public string Nis { get; set; }

        [JsonIgnore]
        public DateTime DataHoraAtualizacao { get; set; }

        [JsonIgnore]
        public int CodigoPaisResidencia { get; set; }

        /// <summary>
        /// FormaContratacao has no zero member, so an unset value reads as the unnamed 0.
        /// </summary>
        [JsonIgnore]
        public FormaContratacao FormaPagamentoContratacao { get; set; }

        [JsonIgnore]
        public decimal SalarioContratual { get; set; }

        [JsonIgnore]
        public bool EhContrato101Ou102NaoSimplificado { get; set; }

        [JsonIgnore]
        public string NomeCargo { get; set; }
    }
}

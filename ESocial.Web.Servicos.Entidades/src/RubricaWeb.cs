/*
 * Describes a payroll item, covering its incidence codes, validity dates, display orders and the
 * flags that say which calculations and documents it takes part in. Newtonsoft.Json skips
 * JsonIgnore members, so only Descricao, Tipo, CodigoSped, RubricaInformativa, ExibeInterface and
 * ValorTotal are written. Most members are virtual, so a derived type can replace them.
 */
namespace ESocial.Web.Servicos.Entidades
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class RubricaWeb
    {
        public RubricaWeb()
        {
        }

        [JsonIgnore]
        public virtual byte CodigoIncidenciaPrevidenciaSocial { get; set; }

        public virtual string Descricao { get; set; }

        /// <summary>
        /// A getter-only auto-property with no initializer, and the constructor does not set it, so
        /// it reads null unless a derived type overrides it.
        /// </summary>
        [JsonIgnore]
        public virtual string DescricaoCompleta { get; }

        [JsonIgnore]
        public virtual decimal? Fator { get; set; }

        [JsonIgnore]
        public virtual short Natureza { get; set; }

        [JsonIgnore]
        public virtual string Observacao { get; set; }

        /// <summary>
        /// Serialized; TipoRubrica starts at 1, so an unset value is the unnamed 0.
        /// </summary>
        public virtual TipoRubrica Tipo { get; set; }

        //IMPLEMENTAÇÃO ENTIDADE RUBRICA
        #region [ Implementação entidade Rubrica ]

        [JsonIgnore]
        public int OrdemExibicaoDesligamento { get; set; }

        /// <summary>
        /// Not virtual, unlike most members here, so a derived type cannot override it; the same is
        /// true of OrdemExibicaoDesligamento, PermiteAdicionar and GruposInformeRendimentos.
        /// </summary>
        [JsonIgnore]
        public int OrdemExibicaoRemuneracao { get; set; }

        [JsonIgnore]
        public virtual bool RepercuteSalarioFamilia { get; set; }

        [JsonIgnore]
        public bool PermiteAdicionar { get; set; }

        [JsonIgnore]
        public virtual DateTime FimValidade { get; set; }

        [JsonIgnore]
        public virtual DateTime InicioValidade { get; set; }

        [JsonIgnore]
        public virtual String InformacaoAdicionalMTE { get; set; }

        /// <summary>
        /// Typed as object, so any value fits, and callers must check its runtime type before
        /// casting.
        /// </summary>
        [JsonIgnore]
        public virtual object ValorInformacaoAdicionalMTE { get; set; }

        [JsonIgnore]
        public virtual List<String> ParametrosTRCT { get; set; }

        [JsonIgnore]
        public virtual Boolean PermiteAdicionarRubricaFolhaResumida { get; set; }

        [JsonIgnore]
        public virtual Boolean PermiteExcluir { get; set; }

        [JsonIgnore]
        public virtual Boolean PermiteEditar { get; set; }

        [JsonIgnore]
        public virtual Boolean Arredondar { get; set; }

        [JsonIgnore]
        public virtual int? Competencia { get; set; }

        [JsonIgnore]
        public virtual byte CodigoIncidenciaIrrf { get; set; }

        [JsonIgnore]
        public virtual byte CodigoIncidenciaFgts { get; set; }

        [JsonIgnore]
        public virtual byte CodigoIncidenciaContribuicaoSindical { get; set; }

		[JsonIgnore]
		public virtual Boolean RepercuteCalculoRescisao { get; set; }

        public virtual String CodigoSped { get; set; }

        [JsonIgnore]
        public virtual Boolean Automatica { get; set; }

        /// <summary>
        /// Serialized alongside Tipo, even though TipoRubrica has its own Informativa member;
        /// nothing here keeps the two in step.
        /// </summary>
        public virtual Boolean RubricaInformativa { get; set; }

        [JsonIgnore]
        public virtual int OrdemProcessamento { get; set; }

        [JsonIgnore]
        public virtual String Implementacao { get; set; }

        [JsonIgnore]
        public virtual bool PertenceRemuneracaoMensal { get; set; }

        [JsonIgnore]
        public virtual bool PertenceDecimoTerceiro { get; set; }

        [JsonIgnore]
        public virtual bool PertenceVerbaRecisoria { get; set; }

        [JsonIgnore]
        public virtual bool PertenceReciboFerias { get; set; }

        /// <summary>
        /// Not initialized, so it is null until assigned; the same is true of ParametrosTRCT.
        /// </summary>
        [JsonIgnore]
        public List<String> GruposInformeRendimentos { get; set; }

        [JsonIgnore]
        public virtual bool PertenceBeneficiosINSS { get; set; }

        [JsonIgnore]
        public virtual bool PertenceFeriasParcelasIndenizatorias { get; set; }

        #endregion

        public virtual bool ExibeInterface { get; set; }

        [JsonIgnore]
        public virtual string Acao { get; set; }

        /// <summary>
        /// ValorTotal is serialized but ValorCalculado is not, so JSON readers see only the total.
        /// </summary>
        public virtual decimal ValorTotal { get; set; }

        [JsonIgnore]
        public virtual decimal ValorCalculado { get; set; }

        [JsonIgnore]
        public virtual bool ExibeRubrica { get; set; }

        [JsonIgnore]
        public virtual bool RepercuteAfastamento { get; set; }

        [JsonIgnore]
        public virtual bool RepercuteCalculo13Salario { get; set; }

        [JsonIgnore]
        public virtual bool RepercuteCalculoDescansoSemanalRemunerado { get; set; }

        [JsonIgnore]
        public virtual bool RepercuteCalculoFerias { get; set; }

        [JsonIgnore]
        public virtual bool PertenceFeriasRendimentosTributaveis { get; set; }

        [JsonIgnore]
        public virtual bool AlteradaPeloUsuario { get; set; }
    }
}

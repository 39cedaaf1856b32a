/*
 * Holds one worker's remuneration for a payroll period: flags for dismissal, thirteenth salary,
 * rectification and closing, the calculation bases and amounts for INSS, IRRF, FGTS and family
 * allowance, salary averages, identifiers and the payslips. Under Newtonsoft.Json only
 * RecibosPagamento and ValorLiquido are serialized, and every other member is JsonIgnore. The
 * empty constructor sets nothing, so RecibosPagamento starts null and every number, date and flag
 * starts at its default.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace ESocial.Web.Servicos.Entidades
{
    public class RemuneracaoWeb
    {
        /// <summary>
        /// Not nullable, so an unset date reads as DateTime.MinValue. It is kept apart from the
        /// Desligamento flag, and nothing here ties the two together.
        /// </summary>
        [JsonIgnore]
        public DateTime DataDesligamento { get; set; }
        [JsonIgnore]
        public bool Desligamento { get; set; }
        [JsonIgnore]
        public bool JaEncerrada { get; set; }
        [JsonIgnore]
        public bool DecimoTerceiro { get; set; }
        [JsonIgnore]
        public bool Inconsistencias { get; set; }
        [JsonIgnore]
        public ValeTransporte ValeTransporte { get; set; }
        /// <summary>
        /// Serialized; a missing JSON member leaves it null, so readers must check it before
        /// iterating.
        /// </summary>
        public List<ReciboPagamento> RecibosPagamento { get; set; }
        [JsonIgnore]
        public decimal TotalRecolhimentos { get; set; }
        [JsonIgnore]
        public decimal ValorIRRFAdiantamentos { get; set; }
        [JsonIgnore]
        public decimal ValorContribuicaoPrevidenciariaDecimoTerceiro { get; set; }
        [JsonIgnore]
        public decimal ValorContribuicaoPrevidenciariaPSOMensal { get; set; }
        [JsonIgnore]
        public bool GerarReciboAntecipacaoFerias { get; set; }
        [JsonIgnore]
        public decimal ValorContribuicaoPrevidenciariaPSOFerias { get; set; }
        [JsonIgnore]
        public string UrlRetorno { get; set; }
        [JsonIgnore]
        public decimal ValorDevolucao13 { get; set; }
        [JsonIgnore]
        public bool IncluirMultaRescisaoAtraso { get; set; }
        [JsonIgnore]
        public bool FolhaZerada { get; set; }
        [JsonIgnore]
        public bool DecimoTerceiroFoiEnviado { get; set; }
        /// <summary>
        /// Nullable, unlike DataDesligamento, so it can stay null when unset.
        /// </summary>
        [JsonIgnore]
        public Nullable<DateTime> DataProjetadaTerminoAvisoPrevioOriginal { get; set; }
        [JsonIgnore]
        public bool ProcessandoReciboAntecipacaoFerias { get; set; }
        [JsonIgnore]
        public bool Retificacao { get; set; }
        [JsonIgnore]
        public string UltimaRubricaEditada { get; set; }
        [JsonIgnore]
        public decimal ValorMaximoSalarioFamilia { get; set; }
        [JsonIgnore]
        public bool RubricaManual { get; set; }
        [JsonIgnore]
        public bool PermiteEncerrarFolha { get; set; }
        [JsonIgnore]
        public decimal ValorParcela13 { get; set; }
        [JsonIgnore]
        public decimal ValorPagamento13 { get; set; }
        [JsonIgnore]
        public decimal ValorDescontoAdiantamento13 { get; set; }
        [JsonIgnore]
        public decimal ValorAdiantamento13 { get; set; }
        [JsonIgnore]
        public decimal ValorContribuicaoPrevidenciaria { get; set; }
        [JsonIgnore]
        public decimal ValorIRRFDecimoTerceiro { get; set; }
        [JsonIgnore]
        public decimal ValorIRRFFerias { get; set; }
        [JsonIgnore]
        public EnumSituacaoFolhaTrabalhador Situacao { get; set; }
        [JsonIgnore]
        public int PeriodoApuracao { get; }
        [JsonIgnore]
        public DateTime Competencia { get; }
        /// <summary>
        /// Year and month are separate settable ints, each 0 until assigned.
        /// </summary>
        [JsonIgnore]
        public int AnoApuracao { get; set; }
        [JsonIgnore]
        public int MesApuracao { get; set; }
        [JsonIgnore]
        public DateTime DataUltimaAlteracao { get; set; }
        /// <summary>
        /// The six- and twelve-month salary averages are stored as given and not computed here.
        /// </summary>
        [JsonIgnore]
        public decimal MediaSalarialSeisMeses { get; set; }
        [JsonIgnore]
        public decimal MediaSalarialDozeMeses { get; set; }
        [JsonIgnore]
        public bool ExisteAdiantamento { get; set; }
        [JsonIgnore]
        public long IdEventoRemuneracao { get; set; }
        [JsonIgnore]
        public long IdRascunho { get; set; }
        /// <summary>
        /// Held as a long, so leading zeros are not stored; formatting it as an eleven-digit CPF
        /// needs left padding, so 1234567890 becomes 01234567890.
        /// </summary>
        [JsonIgnore]
        public long CpfTrabalhador { get; set; }
        [JsonIgnore]
        public long IdTrabalhador { get; set; }
        [JsonIgnore]
        public long IdContrato { get; set; }
        /// <summary>
        /// Id, IdContrato, IdTrabalhador, IdRascunho and IdEventoRemuneracao are separate long
        /// keys, each 0 until set.
        /// </summary>
        [JsonIgnore]
        public long Id { get; set; }
        [JsonIgnore]
        public decimal ValorProventos { get; set; }
        [JsonIgnore]
        public decimal ValorMultaRescisaoAtraso { get; set; }
        [JsonIgnore]
        public decimal ValorDescontos { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoFGTS { get; set; }
        [JsonIgnore]
        public decimal ValorIRRF { get; set; }
        [JsonIgnore]
        public decimal ValorFGTSCompensatorio { get; set; }
        [JsonIgnore]
        public decimal ValorFGTS { get; set; }
        /// <summary>
        /// The vacation, monthly, thirteenth-salary and Aliquota variants of each base are separate
        /// fields, and this class does not copy a value counted in one into another.
        /// </summary>
        [JsonIgnore]
        public decimal BaseCalculoPSOFeriasAliquota { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoPSOFerias { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoPSOMensal { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoIRRFFerias { get; set; }
        /// <summary>
        /// Stored, not computed: nothing here derives it from ValorProventos and ValorDescontos, so
        /// a caller that changes either must recompute it. Unlike them, it is serialized.
        /// </summary>
        public decimal ValorLiquido { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoSalarioFamilia { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoContribuicaoPrevidenciariaDescontadaINSS { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoContribuicaoPrevidenciariaDecimoTerceiroAliquota { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoContribuicaoPrevidenciariaAliquota { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoContribuicaoPrevidenciariaDecimoTerceiro { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoContribuicaoPrevidenciaria { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoIRRFDecimoTerceiro { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoIRRF { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoFGTSVerbaIndenizatoria { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoContribuicaoPrevidenciariaDescontadaINSSDecimoTerceiro { get; set; }
        /// <summary>
        /// An enum left unset reads as its zero value.
        /// </summary>
        [JsonIgnore]
        public EnumTipoEmpregador TipoEmpregador { get; set; }

        public RemuneracaoWeb()
        {
        }
    }
}

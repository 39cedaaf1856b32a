/*
 * Carries the totals of a payroll closing for one competence month: the calculation bases and
 * amounts to pay for FGTS, INSS, GILRAT, IRRF and special-insured items, plus the generated DAE
 * guide. With Newtonsoft.Json, only the later-competence dictionary, the three IRRF tuple lists,
 * the guide bytes and the barcode are written or read. Every other member is marked JsonIgnore and
 * stays in memory. The constructor fills all four collections so they start empty rather than
 * null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace ESocial.Web.Servicos.Entidades
{
    public class FechamentoFolha
    {
        [JsonIgnore]
        public String MesCompetencia { get; set; }
        [JsonIgnore]
        public bool FolhaSemContrato { get; set; }
        [JsonIgnore]
        public bool EhSeguradoEspecial { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoFGTSRegular { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoFGTS13 { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherFGTS { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherFGTSCompensatorio { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoGILRAT { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoINSSEmpregador { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherINSSEmpregador { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherINSSEmpregado { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherSEINSSEmpregado { get; set; }
        [JsonIgnore]
        public decimal BaseCalculoSEINSSSobreComercializacao { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherSEINSSSobreComercializacao { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherIRRF { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherIRRFFerias { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherIRRFDecimoTerceiro { get; set; }
        [JsonIgnore]
        public decimal ValorIRRFCompetenciasAnteriores { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherGILRAT { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherSEGILRATSobreComercializacao { get; set; }
        [JsonIgnore]
        public decimal ValorRecolherSESenar { get; set; }
        [JsonIgnore]
        public decimal ValorBrutoComercializacao { get; set; }
        /// <summary>
        /// Stored as given, since nothing in this class adds up the individual amounts; a caller
        /// that changes one part must update this total itself.
        /// </summary>
        [JsonIgnore]
        public decimal ValorRecolherTotal { get; set; }
        [JsonIgnore]
        public decimal ValorDeducaoSalarioFamilia { get; set; }
        [JsonIgnore]
        public bool HabilitaEmissaoGuia { get; set; }
        [JsonIgnore]
        public bool ExibirRecolhimentosSE { get; set; }

        [JsonIgnore]
        public string DescricaoVencimentoCompetencia { get; set; }
        /// <summary>
        /// Keyed by a long: a second Add with the same key throws ArgumentException, while the
        /// indexer overwrites the existing value.
        /// </summary>
        public Dictionary<long, string> ListaCompetenciasPosteriores { get; set; }
        /// <summary>
        /// Each tuple serializes as Item1, Item2 and Item3, holding the string, the decimal amount
        /// and the optional int, which may be null.
        /// </summary>
        public List<Tuple<string, decimal, int?>> ListaValorRecolherIRRFCompetenciasPosteriores { get; set; }
        public List<Tuple<string, decimal, int?>> ListaValorRecolherIRRF13CompetenciasPosteriores { get; set; }
        public List<Tuple<string, decimal, int?>> ListaValorRecolherIRRFFeriasCompetenciasPosteriores { get; set; }

        [JsonIgnore]
        public long IdFolha { get; set; }
        /// <summary>
        /// Written to JSON as a base64 string by Newtonsoft.Json.
        /// </summary>
        public byte[] GuiaDAEGerada { get; set; }
        public string CodigoBarraDAE { get; set; }

        /// <summary>
        /// A JSON payload that omits these members leaves the empty collections in place, while an
        /// explicit null replaces them with null.
        /// </summary>
        public FechamentoFolha()
        {
            ListaCompetenciasPosteriores = new Dictionary<long, string>();
            ListaValorRecolherIRRFCompetenciasPosteriores = new List<Tuple<string, decimal, int?>>();
            ListaValorRecolherIRRF13CompetenciasPosteriores = new List<Tuple<string, decimal, int?>>();
            ListaValorRecolherIRRFFeriasCompetenciasPosteriores = new List<Tuple<string, decimal, int?>>();
        }
    }
}

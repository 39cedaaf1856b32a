/*
 * Data model for a worker admission record, built from nested classes that have parameterless
 * constructors and settable properties. The outer class carries no data of its own. Its nested
 * types reference one another through properties, forming trees such as InformacoesCeletista to
 * TrabalhoTemporario to EmpresaContratanteTrabalhoTemporario to
 * EstabelecimentoVinculadoTemporario, and Documentos to six document types. Nullable fields can
 * stay null. Non-nullable int, decimal and DateTime fields fall back to 0 or DateTime.MinValue
 * when never set. Many answers are kept as strings, so no format is enforced here.
 */
using System.Collections.Generic;

namespace ESocial.Web.Servicos.Entidades
{
    // ReSharper disable InconsistentNaming
    public class EventoAdmissaoComum
    {
        /// <summary>
        /// The parameterless constructors here and in every nested class leave all references null,
        /// so callers must build each branch they need.
        /// </summary>
        public EventoAdmissaoComum()
        {
        }

        /// <summary>
        /// Identifies a replaced worker by CPF and registration text; instances are listed in
        /// TrabalhoTemporario.InformacoesTrabalhadorSubstituido.
        /// </summary>
        public class TrabalhadorSubstituido
        {
            public TrabalhadorSubstituido()
            {
            }

            public string CpfTrabalhadorSubstituido { get; set; }
            public string MatriculaTrabalhadorSubstituido { get; set; }
        }

        /// <summary>
        /// Holds a general and a domestic workplace side by side; both can be set or left null,
        /// because nothing here picks one over the other.
        /// </summary>
        public class LocalTrabalho
        {
            public LocalTrabalho()
            {
            }

            public LocalTrabalhoGeral LocalTrabalhoGeral { get; set; }
            public LocalTrabalhoDomestico LocalTrabalhoDomestico { get; set; }
        }

        public class LocalTrabalhoGeral
        {
            public LocalTrabalhoGeral()
            {
            }

            /// <summary>
            /// Nullable, so an unset inscription type stays null rather than reading as 0.
            /// </summary>
            public int? TipoInscricao { get; set; }
            public string NumeroInscricao { get; set; }
            public string DescricaoComplementar { get; set; }
        }

        public class LocalTrabalhoDomestico
        {
            public LocalTrabalhoDomestico()
            {
            }

            public string TipoLogradouro { get; set; }
            public string DescricaoLogradouro { get; set; }
            public string NumeroLogradouro { get; set; }
            public string Complemento { get; set; }
            public string Bairro { get; set; }
            public string Cep { get; set; }
            /// <summary>
            /// This municipality code is nullable, unlike the int code in
            /// EnderecoResidencialBrasil.
            /// </summary>
            public int? CodigoMunicipio { get; set; }
            public string Uf { get; set; }
        }

        /// <summary>
        /// Contract hours: a weekly total, a journey type and a list of per-day Horario entries.
        /// </summary>
        public class HorContratual
        {
            public HorContratual()
            {
            }

            /// <summary>
            /// A nullable decimal, so fractional weekly hours such as 44.5 fit, and an absent total
            /// stays null.
            /// </summary>
            public decimal? QuantidadedHorasSemanal { get; set; }
            public int? TipoJornada { get; set; }
            public string DescricaoTipoJornada { get; set; }
            /// <summary>
            /// Non-nullable, so it reads 0 when never set.
            /// </summary>
            public int JornadaTempoParcial { get; set; }
            public List<Horario> Horarios { get; set; }

            /// <summary>
            /// A single Horario kept apart from the Horarios list; adding to the list does not
            /// update it.
            /// </summary>
            public Horario HorarioTela { get; set; }
        }

        /// <summary>
        /// One schedule entry: Dia is a plain int, and the Aux fields are unparsed text, except for
        /// the duration, which is a short.
        /// </summary>
        public class Horario
        {
            public Horario()
            {
            }

            public int Dia { get; set; }
            public string CodigoHorarioContratual { get; set; }
            public string HoraEntradaAux { get; set; }
            public string HoraSaidaAux { get; set; }
            public short DuracaoJornadaAux { get; set; }
            public string PermitidoHorarioFlexivelAux { get; set; }
            public List<HorarioIntervalo> ListaHorarioIntervaloAux { get; set; }
        }

        /// <summary>
        /// FiliacaoSindical, AlvaraJudicial and InformacaoDecisaoJudicial are one-value wrappers,
        /// each carrying a single string.
        /// </summary>
        public class FiliacaoSindical
        {
            public FiliacaoSindical()
            {
            }

            public string CnpjSindicatoTrabalhador { get; set; }
        }

        public class AlvaraJudicial
        {
            public AlvaraJudicial()
            {
            }

            public string NumeroProcessoJudicial { get; set; }
        }

        /// <summary>
        /// The option flag is kept as a string next to a nullable date, so an option can be
        /// recorded without a date.
        /// </summary>
        public class Fgts
        {
            public Fgts()
            {
            }

            public string OptanteFGTS { get; set; }
            public System.DateTime? DataOpcaoFGTS { get; set; }
        }

        /// <summary>
        /// An inscription type and number, with the type nullable as in the other inscription
        /// pairs.
        /// </summary>
        public class Aprend
        {
            public Aprend()
            {
            }

            public int? TipoInscricao { get; set; }
            public string NumeroInscricao { get; set; }
        }

        /// <summary>
        /// Data from a previous employment link; the prior inscription type is kept as a string
        /// rather than an int, and a nested AfastamentoTemporario is optional.
        /// </summary>
        public class SucessaoVinc
        {
            public SucessaoVinc()
            {
            }

            public string TipoInscricaoAnterior { get; set; }
            public string CnpjEmpregadorAnterior { get; set; }
            public string MatriculaAnterior { get; set; }
            public System.DateTime? DataInicioVinculo { get; set; }
            public System.DateTime? DataTransferencia { get; set; }
            public string Observacao { get; set; }

            public AfastamentoTemporario Afastamento { get; set; }
        }

        /// <summary>
        /// An optional start date plus a reason code stored as text.
        /// </summary>
        public class AfastamentoTemporario
        {
            public AfastamentoTemporario()
            {
            }

            public System.DateTime? DataInicioAfastammento { get; set; }
            public string CodigoMotivoAfastamento { get; set; }
        }

        /// <summary>
        /// Admission details with nested Fgts, TrabalhoTemporario and Aprend data. DataAdmissao and
        /// the int codes are non-nullable, so unset values read as DateTime.MinValue and 0 rather
        /// than null. DataBase is typed as string.
        /// </summary>
        public class InformacoesCeletista
        {
            public InformacoesCeletista()
            {
            }

            public System.DateTime DataAdmissao { get; set; }
            public int TipoAdmissao { get; set; }
            public int IndicativoAdmissao { get; set; }
            public int TipoRegimeJornada { get; set; }
            public int NaturezaAtividade { get; set; }
            public string DataBase { get; set; }
            public string CnpjSindicatoCategoriaProfissional { get; set; }

            public Fgts InfoFgts { get; set; }
            public TrabalhoTemporario TrabalhoTemporario { get; set; }
            public Aprend InfoAprend { get; set; }
        }

        /// <summary>
        /// Every field is nullable, so any combination may be absent; InfoDecJud stays null unless
        /// assigned.
        /// </summary>
        public class InformacoesEstatutario
        {
            public InformacoesEstatutario()
            {
            }

            public int? IndicativoProvimento { get; set; }
            public int? TipoProvimento { get; set; }
            public System.DateTime? DataNomeacao { get; set; }
            public System.DateTime? DataPosse { get; set; }
            public System.DateTime? DataInicioExercicio { get; set; }
            public int? TipoPlano { get; set; }

            public InformacaoDecisaoJudicial InfoDecJud { get; set; }
        }

        public class InformacaoDecisaoJudicial
        {
            public InformacaoDecisaoJudicial()
            {
            }

            public string NumeroProcessoJudicial { get; set; }
        }

        /// <summary>
        /// The innermost link of the temporary-work chain: an inscription pair reached through
        /// EmpresaContratanteTrabalhoTemporario.
        /// </summary>
        public class EstabelecimentoVinculadoTemporario
        {
            public EstabelecimentoVinculadoTemporario()
            {
            }

            public int? TipoInscricao { get; set; }
            public string NumeroInscricao { get; set; }
        }

        /// <summary>
        /// The contracting company's inscription pair, plus an optional linked establishment.
        /// </summary>
        public class EmpresaContratanteTrabalhoTemporario
        {
            public EmpresaContratanteTrabalhoTemporario()
            {
            }

            public int? TipoInscricao { get; set; }
            public string NumeroInscricao { get; set; }

            public EstabelecimentoVinculadoTemporario EstabelecimentoVinculadoTemporario { get; set; }
        }

        /// <summary>
        /// Holds nullable reason and legal-hypothesis codes, a free-text justification, the
        /// contracting company, and a list of replaced workers that starts null.
        /// </summary>
        public class TrabalhoTemporario
        {
            public TrabalhoTemporario()
            {
            }

            public int? MotivoContratacao { get; set; }
            public int? HipoteseLegal { get; set; }
            public string JustificaHipoteseLegal { get; set; }
            public int? TipoInclusaoContrato { get; set; }

            public EmpresaContratanteTrabalhoTemporario EmpresaContratante { get; set; }
            public List<TrabalhadorSubstituido> InformacoesTrabalhadorSubstituido { get; set; }
        }

        /// <summary>
        /// TipoContrato is a required int, while DataTermino is nullable, so a record with no end
        /// date keeps null there.
        /// </summary>
        public class Duracao
        {
            public Duracao()
            {
            }

            public int TipoContrato { get; set; }
            public System.DateTime? DataTermino { get; set; }
            public string ClausulaAssecuratoria { get; set; }
            public string ObjetoDeterminante { get; set; }
        }

        /// <summary>
        /// DataNascimento is non-nullable while the municipality code is nullable; countries are
        /// kept as strings.
        /// </summary>
        public class Nascimento
        {
            public Nascimento()
            {
            }

            public System.DateTime DataNascimento { get; set; }
            public int? CodigoMunicipio { get; set; }
            public string Uf { get; set; }
            public string PaisNascimento { get; set; }
            public string PaisNacionalidade { get; set; }
            public string NomeMae { get; set; }
            public string NomePai { get; set; }
        }

        /// <summary>
        /// An arrival date plus three text fields; nothing here restricts their values.
        /// </summary>
        public class TrabalhadorEstrangeiro
        {
            public TrabalhadorEstrangeiro()
            {
            }

            public System.DateTime? DataChegada { get; set; }
            public string ClassificacaoCondicao { get; set; }
            public string CasadoComBrasileiro { get; set; }
            public string FilhosBrasileiros { get; set; }
        }

        /// <summary>
        /// Each deficiency and rehabilitation field is a string, so callers choose the encoding;
        /// Observacao and InfoCota are free text too.
        /// </summary>
        public class InformacaoDeficiencia
        {
            public InformacaoDeficiencia()
            {
            }

            public string DeficienciaFisica { get; set; }
            public string DeficienciaVisual { get; set; }
            public string DeficienciaAuditiva { get; set; }
            public string DeficienciaMental { get; set; }
            public string DeficienciaIntelectual { get; set; }
            public string ReabilitadoOuReadaptado { get; set; }
            public string Observacao { get; set; }
            public string InfoCota { get; set; }
        }

        /// <summary>
        /// Groups six optional document records; each starts null, so readers must check before
        /// dereferencing.
        /// </summary>
        public class Documentos
        {
            public Documentos()
            {
            }

            public CTPS Ctps { get; set; }
            public RIC Ric { get; set; }
            public RG Rg { get; set; }
            public RNE Rne { get; set; }
            public OC Oc { get; set; }
            public CNH Cnh { get; set; }
        }

        /// <summary>
        /// Number, series and state are all strings, so leading zeros survive.
        /// </summary>
        public class CTPS
        {
            public CTPS()
            {
            }

            public string NumeroCtps { get; set; }
            public string SerieCtps { get; set; }
            public string UfCtps { get; set; }
        }

        /// <summary>
        /// RIC, RG and RNE share the same shape: a number, an issuer and a nullable issue date.
        /// </summary>
        public class RIC
        {
            public RIC()
            {
            }

            public string NumeroRic { get; set; }
            public string OrgaoEmissor { get; set; }
            public System.DateTime? DataExpedicao { get; set; }
        }

        public class RG
        {
            public RG()
            {
            }

            public string NumeroRg { get; set; }
            public string OrgaoEmissor { get; set; }
            public System.DateTime? DataExpedicao { get; set; }
        }

        /// <summary>
        /// A nullable certificate date, plus a registration number and its state as text.
        /// </summary>
        public class InformacoesAtestadoSaudeOcupacional
        {
            public InformacoesAtestadoSaudeOcupacional()
            {
            }

            public System.DateTime? DataAtestadoAdmissional { get; set; }
            public string NumeroRegistroMedico { get; set; }
            public string UfRegistroMedico { get; set; }
        }

        public class RNE
        {
            public RNE()
            {
            }

            public string NumerorRne { get; set; }
            public string OrgaoEmissor { get; set; }
            public System.DateTime? DataExpedicao { get; set; }
        }

        /// <summary>
        /// All dates here are nullable, so any may be absent; category and state stay free text.
        /// </summary>
        public class CNH
        {
            public CNH()
            {
            }

            public string NumeroCnh { get; set; }
            public System.DateTime? DataExpedicao { get; set; }
            public string UfCnh { get; set; }
            public System.DateTime? DataValidade { get; set; }
            public System.DateTime? DataPrimeiraHabilitacao { get; set; }
            public string CategoriaCnh { get; set; }
        }

        /// <summary>
        /// Address in Brazil. CodigoMunicipio is a required int here, unlike in
        /// LocalTrabalhoDomestico, and NomeMunicipio carries a name beside the code.
        /// </summary>
        public class EnderecoResidencialBrasil
        {
            public EnderecoResidencialBrasil()
            {
            }

            public string TipoLogradouro { get; set; }
            public string DescricaoLogradouro { get; set; }
            public string NumeroLogradouro { get; set; }
            public string Complemento { get; set; }
            public string Bairro { get; set; }
            public string Cep { get; set; }
            public int CodigoMunicipio { get; set; }
            public string Uf { get; set; }

            public string NomeMunicipio { get; set; }
        }

        /// <summary>
        /// Foreign address, with country, city and postal code as free text and no numeric codes.
        /// </summary>
        public class EnderecoResidencialExterior
        {
            public EnderecoResidencialExterior()
            {
            }

            public string PaisResidencia { get; set; }
            public string DescricaoLogradouro { get; set; }
            public string NumeroLogradouro { get; set; }
            public string Complemento { get; set; }
            public string Bairro { get; set; }
            public string NomeCidade { get; set; }
            public string CodigoPostal { get; set; }
        }

        /// <summary>
        /// Keeps raw values beside matching Formatado strings; nothing here recomputes a formatted
        /// twin when its raw field changes.
        /// </summary>
        public class Dependente
        {
            public Dependente()
            {
            }

            public string TipoDependente { get; set; }
            public string NomeDependente { get; set; }
            public System.DateTime DataNascimento { get; set; }
            public string CPFDependente { get; set; }
            public string DependenteIRRF { get; set; }
            public string DependenteSF { get; set; }
            public string IncapacidadeDependente { get; set; }
            public string TipoDependenteDescricao { get; set; }
            public string DataNascimentoFormatada { get; set; }
            public string CPFDependenteFormatado { get; set; }
            public string DependenteIRRFFormatado { get; set; }
            public string DependenteSFFormatado { get; set; }
            public string IncapacidadeDependenteFormatado { get; set; }
            public int Id { get; set; }
        }

        /// <summary>
        /// Holds one text flag.
        /// </summary>
        public class Aposentadoria
        {
            public Aposentadoria()
            {
            }

            public string TrabalhadorAposentado { get; set; }
        }

        /// <summary>
        /// Two phones and two emails, all kept as unvalidated strings.
        /// </summary>
        public class Contato
        {
            public Contato()
            {
            }

            public string TelefonePrincipal { get; set; }
            public string TelefoneAlternativo { get; set; }
            public string EmailPrincipal { get; set; }
            public string EmailAlternativo { get; set; }
        }

        /// <summary>
        /// The salary amount is a non-nullable decimal, so an unset amount reads 0; the unit is an
        /// int code and the variable part is text.
        /// </summary>
        public class Remuneracao
        {
            public Remuneracao()
            {
            }

            public decimal ValorSalarioFixo { get; set; }
            public int UnidadeSalarioFixo { get; set; }
            public string DescricaoSalarioVariavel { get; set; }
        }

        /// <summary>
        /// Shaped like RG, plus a nullable validity date.
        /// </summary>
        public class OC
        {
            public OC()
            {
            }

            public string NumeroOc { get; set; }
            public string OrgaoEmissor { get; set; }
            public System.DateTime? DataExpedicao { get; set; }
            public System.DateTime? DataValidade { get; set; }
        }

        /// <summary>
        /// Wraps one free-text observation.
        /// </summary>
        public class Observacao
        {
            public Observacao()
            {
            }

            public string ConteudoObservacao { get; set; }
        }
    }
}

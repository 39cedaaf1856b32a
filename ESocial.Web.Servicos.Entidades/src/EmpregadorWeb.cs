/*
 * Per-user employer state for a web session: identity, access profile, certificate data, access
 * counters, and lookup results for CPF, CAEPF and CNPJ. Nearly every member carries JsonIgnore, so
 * Newtonsoft serialization emits only Nome, NumeroInscricao, EhDomestico and EhProcurador. Several
 * flags are computed on each read from PerfilAcessoEmpregador, TipoEmpregador, TipoInscricao,
 * QuantidadeTrabalhadores or BloqueioCnpj, so they change as soon as those values are set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

using System;

namespace ESocial.Web.Servicos.Entidades
{
    public partial class EmpregadorWeb
    {
        public EmpregadorWeb()
        {

        }

        [JsonIgnore]
        public string ThumbPrint { get; set; }
        [JsonIgnore]
        public string IPUsuario { get; set; }

        [JsonIgnore]
        public string CertificadoDigitalBase64 { get; set; }
        [JsonIgnore]
        public int NrAcessosAoSistemaCPF { get; set; }
        [JsonIgnore]
        public int DivisorPunicaoAoSistema { get; set; }
        [JsonIgnore]
        public int NrMaximoDeAcessoaAoSistemaCPF { get; set; }

        [JsonIgnore]
        public string UltimaAcao { get; set; }
        [JsonIgnore]
        public int NrAcessosUltimaAcao { get; set; }
        /// <summary>
        /// Typed as double, unlike the int counters next to it.
        /// </summary>
        [JsonIgnore]
        public double NrMaximoAcessosSeguidosMesmaAction { get; set; }
        [JsonIgnore]
        public EnumTipoEmpregador TipoEmpregador { get; set; }
        [JsonIgnore]
        public int ClassificacaoTributaria { get; set; }
        [JsonIgnore]
        public int QuantidadeTrabalhadores { get; set; }
        [JsonIgnore]
        public int QuantidadeTrabalhadoresAtivos { get; set; }
        /// <summary>
        /// True only for the micro and small-enterprise TipoEmpregador values; any other value
        /// gives false.
        /// </summary>
        [JsonIgnore]
        public bool EhEmpregadorSimplificado => (TipoEmpregador == EnumTipoEmpregador.MicroEmpresa || TipoEmpregador == EnumTipoEmpregador.EmpresaPequenoPorte);
        [JsonIgnore]
        public bool JaSelecionouPerfil { get; set; }
        [JsonIgnore]
        public BloqueioCnpj BloqueioCnpj { get; set; }
        /// <summary>
        /// Derived, not stored: it is true once BloqueioCnpj holds any non-null object and goes
        /// back to false if BloqueioCnpj is reset to null.
        /// </summary>
        [JsonIgnore]
        public bool JaVerificouBloqueioCnpj { get { return BloqueioCnpj != null; } }
        [JsonIgnore]
        public DateTime DataInicioObrigatoriedade { get; set; }
        [JsonIgnore]
        public string SessionID { get; set; }
        /// <summary>
        /// Only the legal-representative profile and the all-powers proxy profile may write
        /// maintenance data; Controlador and every other profile get false.
        /// </summary>
        [JsonIgnore]
        public bool PodeGravarInformacoesManutencao
        {
            get
            {
                return (this.PerfilAcessoEmpregador == EnumPerfilAcesso.RESPONS_LEGAL_PJ || this.PerfilAcessoEmpregador == EnumPerfilAcesso.ProcuradorComTodosPodereseControleAcesso);
            }
        }

        /// <summary>
        /// Gives the employer signature when any of the three certificate checks passes; these are
        /// evaluated left to right and stop at the first true. Otherwise it gives the server
        /// signature.
        /// </summary>
        [JsonIgnore]
        public TipoAssinaturaEventos TipoAssinatura
        {
            get
            {

                if (IsCertificadoE2CpfCnpj() || IsCertificadoA3() || IsCertificadoE1())
                    return TipoAssinaturaEventos.ASSINATURA_EMPREGADOR;
                else
                    return TipoAssinaturaEventos.ASSINATURA_SERVIDOR;
            }
        }

        [JsonIgnore]
        public bool PossuiEventoEmpregadorCadastrado { get; set; }
        /// <summary>
        /// The threshold is strict: 50001 workers counts as large, while exactly 50000 does not.
        /// </summary>
        [JsonIgnore]
        public bool EhEmpregadorGrande { get { return (QuantidadeTrabalhadores > 50000); } }
        [JsonIgnore]
        public bool EhErroIntegracao { get; set; }
        [JsonIgnore]
        public bool EhErroIntegracaoPrimeiroAcesso { get; set; }
        [JsonIgnore]
        public bool EhOptanteSimplesNacional { get; set; }
        /// <summary>
        /// Each of these three references holds another EmpregadorWeb; nothing here keeps them in
        /// step with PerfilAcessoEmpregador.
        /// </summary>
        [JsonIgnore]
        public EmpregadorWeb EmpregadorProcurador { get; set; }
        [JsonIgnore]
        public EmpregadorWeb EmpregadorControlador { get; set; }
        [JsonIgnore]
        public EmpregadorWeb EmpregadorRepresentanteLegal { get; set; }
        [JsonIgnore]
        public EnumPerfilAcesso PerfilAcessoEmpregador { get; set; }
        /// <summary>
        /// Has no JsonIgnore, so this computed flag is written to JSON together with Nome and
        /// NumeroInscricao.
        /// </summary>
        public bool EhProcurador => PerfilAcessoEmpregador == EnumPerfilAcesso.ProcuradorComTodosPodereseControleAcesso;

        [JsonIgnore]
        public bool EhControlador => PerfilAcessoEmpregador == EnumPerfilAcesso.Controlador;

        [JsonIgnore]
        public bool EhRepresentanteLegal => PerfilAcessoEmpregador == EnumPerfilAcesso.RESPONS_LEGAL_PJ;

        /// <summary>
        /// This reference and the lookup results below start null until they are assigned.
        /// </summary>
        [JsonIgnore]
        public DadosEmpregador EmpregadorMaster { get; set; }
        [JsonIgnore]
        public DadosCpf InformacoesCpf { get; set; }
        [JsonIgnore]
        public List<Caepf> InformacoesCaepf { get; set; }
        [JsonIgnore]
        public Cnpj InformacoesCnpj { get; set; }
        public string Nome { get; set; }
        public string NumeroInscricao { get; set; }
        [JsonIgnore]
        public DateTime DataAberturaEmpresa { get; set; }
        [JsonIgnore]
        public DateTime InicioValidadeEmpregador { get; set; }
        [JsonIgnore]
        public TipoInscricao TipoInscricao { get; set; }
        /// <summary>
        /// True only for CPF inscriptions; CNPJ or any other TipoInscricao gives false.
        /// </summary>
        [JsonIgnore]
        public bool EhSeguradoEspecial => TipoInscricao == TipoInscricao.Cpf;
        public bool EhDomestico { get; set; }
        /// <summary>
        /// True for any of the three ProcuradorSomenteAcesso profiles.
        /// </summary>
        [JsonIgnore]
        public bool AcessouCodigoAcesso => PerfilAcessoEmpregador == EnumPerfilAcesso.ProcuradorSomenteAcessoP ||
                                           PerfilAcessoEmpregador == EnumPerfilAcesso.ProcuradorSomenteAcessoG ||
                                           PerfilAcessoEmpregador == EnumPerfilAcesso.ProcuradorSomenteAcessoPG;

        [JsonIgnore]
        public bool EhOrgaoPublico { get; set; }
        [JsonIgnore]
        public bool EhOrgaoPublicoUniao { get; set; }
        [JsonIgnore]
        public bool EhOrgaoPublicoEstadualMunicipalDistrital { get; set; }
        [JsonIgnore]
        public bool EhEmpregadorMei { get; set; }

        [JsonIgnore]
        public List<EnumPerfilAcesso> ListaPerfisHabilitadosControlador { get; set; }

        /// <summary>
        /// Gives "Atos" only for a CNPJ inscription flagged as EhOrgaoPublico; a CPF with
        /// EhOrgaoPublico set still gets "WEB".
        /// </summary>
        [JsonIgnore]
        public string IdentificacaoModulo
        {
            get
            {
                if (TipoInscricao == TipoInscricao.Cnpj && EhOrgaoPublico)
                    return "Atos";
                else
                    return "WEB";
            }
        }
    }
}

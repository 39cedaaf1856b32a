/*
 * Chooses the server, web-login and Govbr sign-in addresses from the ESOCIAL_AMBIENTE variable,
 * and builds each endpoint once from them. Every endpoint field calls ObtemUrlBase while the class
 * is being initialized and appends a fixed path to the base for its EnumTipoUrl. Because of this,
 * the environment is read once per process, and changing the variable later has no effect.
 * ObtemUrlBase also writes ConstantesSistema.PREFIXO_AMBIENTE as a side effect.
 * ObtemChavePublicaBackEnd and ObtemUrlLogoutGovbr branch on the same environment name.
 */
using eSocialeEmpregador.Enums;

namespace eSocialEmpregador
{
	public static class AppSettings
	{

		/// <summary>
		/// Must match one of the names tested in ObtemUrlBase. Any other value falls through to the
		/// emulator-local addresses and the "INDEF_" prefix. Read from ESOCIAL_AMBIENTE.
		/// </summary>
		public static readonly string AMBIENTE_APP = System.Environment.GetEnvironmentVariable("ESOCIAL_AMBIENTE") ?? "PRODUCAO";

		/// <summary>
		/// Read from ESOCIAL_URL_LOCAL. Declared before the endpoints, whose initializers use it.
		/// </summary>
		public static readonly string LOCAL_URL_BASE = System.Environment.GetEnvironmentVariable("ESOCIAL_URL_LOCAL") ?? @"http://10.0.2.2:56202";

		public const string DEEPLINK_SCHEME = "esocial";

		public const string DEEPLINK_HOST = "consulta";

		public const string DEEPLINK_PARAM_TOKEN = "token";

		/// <summary>
		/// Combined with GOVBR_DEEPLINK_HOST in ObtemUrlLogoutGovbr to form the redirect passed to
		/// the Govbr logout route.
		/// </summary>
		public const string GOVBR_DEEPLINK_SCHEME = "appesocial";

		public const string GOVBR_DEEPLINK_HOST = "aut";

		/// <summary>
		/// Static initializers run top to bottom, so this field and every endpoint below need
		/// AMBIENTE_APP declared above them. Declared after them, it would still be null here, and
		/// the Equals call in ObtemUrlBase would throw during type initialization. This field is
		/// the bare Autenticacao base, with no path added.
		/// </summary>
		public static readonly string ENDPOINT_AUTENTICACAO_OAUTH = ObtemUrlBase(EnumTipoUrl.Autenticacao);

		/// <summary>
		/// In PRODUCAO this is the login base plus /LoginEObterFolha. In DESENVOLVIMENTO the
		/// Autenticacao and Servicos bases are identical, so login and service calls share one
		/// prefix.
		/// </summary>
		public static readonly string ENDPOINT_LOGIN_E_OBTER_FOLHA = ObtemUrlBase(EnumTipoUrl.Autenticacao) + @"/LoginEObterFolha";

		public static readonly string ENDPOINT_LOGIN_GOVBR = ObtemUrlBase(EnumTipoUrl.Autenticacao) + @"/LoginEObterFolhaGovBr";

		public static readonly string ENDPOINT_LOGIN_GOVBR_DEEP_LINK = ObtemUrlBase(EnumTipoUrl.Autenticacao) + @"/LoginEObterFolhaDeepLink";

		/// <summary>
		/// With ESOCIAL_AMBIENTE set to LOCAL this becomes LOCAL_URL_BASE + "/servico/ObterFolha",
		/// because the LOCAL branch adds "/servico" before this path.
		/// </summary>
		public static readonly string ENDPOINT_FOLHA = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/ObterFolha";

		public static readonly string ENDPOINT_OBTER_ALTERAR_SALARIO = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/ObterAlterarSalario";

		public static readonly string ENDPOINT_ALTERAR_SALARIO = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/AlterarSalario";

		public static readonly string ENDPOINT_REABRIR_FOLHA = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/ReabrirFolha";

		public static readonly string ENDPOINT_OBTER_VALORES_PAGOS = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/ObterRdoc";

		public static readonly string ENDPOINT_ENCERRAR_FOLHA = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/FecharFolhaComPagamento";

		public static readonly string ENDPOINT_OBTER_RECIBO_FOLHA = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/ObterReciboFolha";

		public static readonly string ENDPOINT_EDITAR_REMUNERACAO_TRABALHADOR = ObtemUrlBase(EnumTipoUrl.Servicos) + $@"/EditarRemuneracaoRascunho";

		public static readonly string ENDPOINT_OBTER_FILTRO_INFORME_RENDIMENTOS = ObtemUrlBase(EnumTipoUrl.Servicos) + $@"/ObterFiltroInformeRendimentos";

		public static readonly string ENDPOINT_OBTER_INFORME_RENDIMENTOS = ObtemUrlBase(EnumTipoUrl.Servicos) + $@"/ObterInformeRendimentos";

		public static readonly string ENDPOINT_OBTER_LISTA_FOLHAS = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/ListarCompetencias";

		/// <summary>
		/// Paths are appended exactly as written, with no separator handling, so each must begin
		/// with a slash; deeper paths such as Ferias/ or notificacoes/ are just longer suffixes.
		/// </summary>
		public static readonly string ENDPOINT_OBTER_LISTA_TRABALHADORES = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/Ferias/ListarTrabalhadores";

		public static readonly string ENDPOINT_OBTER_PERIODOAQUISITIVOFERIAS = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/Ferias/ObterInfoPeriodoAquisitivo";

		public static readonly string ENDPOINT_PROGRAMAR_FERIAS = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/Ferias/ProgramarFerias";

		public static readonly string ENDPOINT_RECIBO_FERIAS = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/Ferias/Recibo";

		public static readonly string ENDPOINT_EXCLUIR_FERIAS = ObtemUrlBase(EnumTipoUrl.Servicos) + @"/Ferias/ExcluirFerias";

		public static readonly string ENDPOINT_REGISTRAR_TOKEN_PUSH = ObtemUrlBase(EnumTipoUrl.Servicos) + $@"/notificacoes/CadastrarDispositivo";

		public static readonly string ENDPOINT_OBTER_TOKEN_LOGIN_WEB = ObtemUrlBase(EnumTipoUrl.Servicos) + $@"/notificacoes/ObterTokenAcessoWeb";

		public static readonly string ENDPOINT_TERMO_RECISAO = ObtemUrlBase(EnumTipoUrl.Servicos) + $@"/Desligamento/TermoRescisao";

		public static readonly string ENDPOINT_DAE_RECISORIO = ObtemUrlBase(EnumTipoUrl.Servicos) + $@"/Desligamento/GuiaPagamento";

		/// <summary>
		/// LoginWeb has its own branch in every environment except LOCAL, where it gets
		/// LOCAL_URL_BASE itself.
		/// </summary>
		public static readonly string ENDPOINT_WEBVIEW_LOGIN = ObtemUrlBase(EnumTipoUrl.LoginWeb) ?? "";

		/// <summary>
		/// Site is never tested by name in ObtemUrlBase, so it takes the final else address of
		/// whichever environment is active.
		/// </summary>
		public static readonly string ENDPOINT_WEBVIEW_ADMITIR_EMPREGADO = ObtemUrlBase(EnumTipoUrl.Site) + @"/Admissao/DadosIniciaisDomestico";

		/// <summary>
		/// The template's {0} receives the redirect, which is written out here rather than built
		/// from GOVBR_DEEPLINK_SCHEME and GOVBR_DEEPLINK_HOST, so editing those constants leaves it
		/// unchanged. In PREPRODUCAO and unknown environments Govbr falls to a literal portal
		/// address with no {0}, which string.Format returns as is.
		/// </summary>
		public static readonly string URL_LOGIN_GOVBR = string.Format(ObtemUrlBase(EnumTipoUrl.Govbr), "appesocial://aut") ?? "";

		/// <summary>
		/// Returned by ObtemChavePublicaBackEnd only when AMBIENTE_APP is HOMOLOGACAO.
		/// </summary>
		private const string CHAVE_PUBLICA_BACKEND_HOM = "3082010a0282010100b928c2fae9f82c6a5132743a2eb2382fa8cabb471a762d0003e059a39fd3e40404d28fef1bc9a43433ab01541b7ed6d9466b9f6f07767fb79997ead51f896de2b86e395dbea0a28601cc56a194a40c01dcdd9640790396611422c6295eb4e5cf44322f10572c2d04b520cd1f5378c86d80a0ab6c6a1ec94ffd7d72eacfbf63a6e0ed64cefe5c1373665272b4920d10e40e6f6f3333d728075504205472a4d368bbdf7418b09d446be3761d56a1d84abf72c2f7443afd4c4dde1ddd095693e45bd0ddb443d2c8d5bd3649a5b43e100524367906f79448b8146256923b08dae1f48a6972b4ee54446787444714cb1d5a3514f9574b7aef40c00ed7eaf70e2359370203010001";

		private const string CHAVE_PUBLICA_BACKEND_PRO = @"";

		/// <summary>
		/// In the three LOGIN_GOVBR templates, {0} is the redirect_uri, filled by URL_LOGIN_GOVBR;
		/// the DEV and HOM templates are identical and use the same host as URL_STAGING_GOVBR.
		/// </summary>
		public const string DEV_LOGIN_GOVBR = @"https://sso.staging.acesso.gov.br/authorize?response_type=code&client_id=YOUR_TEST_CLIENT_ID&scope=openid+govbr_recupera_certificadox509+govbr_confiabilidades&redirect_uri={0}";

		public const string HOM_LOGIN_GOVBR = @"https://sso.staging.acesso.gov.br/authorize?response_type=code&client_id=YOUR_TEST_CLIENT_ID&scope=openid+govbr_recupera_certificadox509+govbr_confiabilidades&redirect_uri={0}";

		public const string PRO_LOGIN_GOVBR = @"https://sso.acesso.gov.br/authorize?response_type=code&client_id=YOUR_CLIENT_ID&scope=openid+govbr_recupera_certificadox509+govbr_confiabilidades&redirect_uri={0}";

		public const string URL_SITE_ESOCIAL_BASE = @"https://www.gov.br/esocial/pt-br";

		public const string URL_SITE_ESOCIAL_CADASTRO = @"https://login.esocial.gov.br/CodigoAcesso.aspx";

		public const string URL_SITE_ESOCIAL_ESQUECEU_CODIGO_SENHA = @"https://login.esocial.gov.br/RecuperaCodigo.aspx";

		public const string URL_SERVICOS_PERGUNTAS_FREQUENTES = @"/empregador-domestico/perguntas-frequentes";

		public const string URL_SERVICOS_MANUAL = @"/empregador-domestico/manual-do-empregador-domestico";

		public const string URL_STAGING_GOVBR = @"https://sso.staging.acesso.gov.br";

		public const string URL_PRO_GOVBR = @"https://sso.acesso.gov.br";

		/// <summary>
		/// Has no leading slash and a {0} for the post-logout redirect; ObtemUrlLogoutGovbr
		/// supplies both.
		/// </summary>
		public const string ROUTE_LOGOUT_GOVBR = @"logout?post_logout_redirect_uri={0}";

		public const string DEBUG_LOCAL_LOGIN_WEB = @"http://10.32.49.61";

		public const string DEV_LOGIN_WEB = @"https://login.dev.example/login.aspx";

		public const string HOM_LOGIN_WEB = @"https://login.hom.esocial.gov.br/login.aspx";

		public const string PRE_LOGIN_WEB = @"https://login.hom.esocial.gov.br/login.aspx";

		public const string PRO_LOGIN_WEB = @"https://login.esocial.gov.br/login.aspx";

		public const string DEV_URL_BASE = @"https://10.139.69.215";

		public const string HOM_URL_BASE = @"https://www.hom.esocial.gov.br";

		public const string PRE_URL_BASE = @"https://www.esocial.gov.br";

		public const string PRO_URL_BASE = @"https://www.esocial.gov.br";

		public const int TIMEOUT_SEGUNDOS_CONEXAO_HTTP = 195;

		/// <summary>
		/// Maps the active environment and a URL kind to a base address through plain if/else
		/// chains. No branch returns null, and a kind without its own test in an environment gets
		/// that environment's final else address.
		/// </summary>
		public static string ObtemUrlBase(EnumTipoUrl tipo)
		{
			// String.Equals here is ordinal and case-sensitive, so a value such as lowercase
			// producao matches nothing and lands in the INDEF_ branch.
			if (AMBIENTE_APP.Equals("PRODUCAO"))
			{
				// Runs on every call, not once. The value written stays the same because
				// AMBIENTE_APP does not change.
				Constantes.ConstantesSistema.PREFIXO_AMBIENTE = "PROD_";

				if (tipo == EnumTipoUrl.Autenticacao)
				{
					return @"https://www.esocial.gov.br/servicos/login";
				}
				else if (tipo == EnumTipoUrl.Servicos)
				{
					return @"https://www.esocial.gov.br/servicos/servico";
				}
				else if (tipo == EnumTipoUrl.LoginWeb)
				{
					return PRO_LOGIN_WEB;
				}
				else if (tipo == EnumTipoUrl.Govbr)
				{
					return PRO_LOGIN_GOVBR;
				}
				else
				{
					return @"https://www.esocial.gov.br/portal";
				}
			}
			else if (AMBIENTE_APP.Equals("PREPRODUCAO"))
			{
				// Uses the same service addresses as production but has no Govbr test, so Govbr
				// returns the portal address here.
				Constantes.ConstantesSistema.PREFIXO_AMBIENTE = "PRE_PROD_";

				if (tipo == EnumTipoUrl.Autenticacao)
				{
					return @"https://www.esocial.gov.br/servicos/login";
				}
				else if (tipo == EnumTipoUrl.Servicos)
				{
					return @"https://www.esocial.gov.br/servicos/servico";
				}
				else if (tipo == EnumTipoUrl.LoginWeb)
				{
					return PRE_LOGIN_WEB;
				}
				else
				{
					return @"https://www.esocial.gov.br/portal";
				}
			}
			else if (AMBIENTE_APP.Equals("HOMOLOGACAO"))
			{
				Constantes.ConstantesSistema.PREFIXO_AMBIENTE = "HOM_";

				if (tipo == EnumTipoUrl.Autenticacao)
				{
					return @"https://www.hom.esocial.gov.br/servicos/login";
				}
				else if (tipo == EnumTipoUrl.Servicos)
				{
					return @"https://www.hom.esocial.gov.br/servicos/servico";
				}
				else if (tipo == EnumTipoUrl.LoginWeb)
				{
					return HOM_LOGIN_WEB;
				}
				else if (tipo == EnumTipoUrl.Govbr)
				{
					return HOM_LOGIN_GOVBR;
				}
				else
				{
					return @"https://www.hom.esocial.gov.br/portal";
				}
			}
			else if (AMBIENTE_APP.Equals("DESENVOLVIMENTO"))
			{
				Constantes.ConstantesSistema.PREFIXO_AMBIENTE = "DES_";

				if (tipo == EnumTipoUrl.Autenticacao)
				{
					return @"https://10.139.69.215/ESocialWebServico/servico";
				}
				else if (tipo == EnumTipoUrl.Servicos)
				{
					return @"https://10.139.69.215/ESocialWebServico/servico";
				}
				else if (tipo == EnumTipoUrl.LoginWeb)
				{
					return DEV_LOGIN_WEB;
				}
				else if (tipo == EnumTipoUrl.Govbr)
				{
					return DEV_LOGIN_GOVBR;
				}
				else
				{
					return @"https://10.139.69.215/portalNovo";
				}
			}
			else if (AMBIENTE_APP.Equals("LOCAL"))
			{
				// Only Autenticacao and Servicos get a path; LoginWeb, Govbr and Site all return
				// LOCAL_URL_BASE unchanged.
				Constantes.ConstantesSistema.PREFIXO_AMBIENTE = "LOC_";

				if (tipo == EnumTipoUrl.Autenticacao)
				{
					return LOCAL_URL_BASE + "/login";
				}
				else if (tipo == EnumTipoUrl.Servicos)
				{
					return LOCAL_URL_BASE + "/servico";
				}
				else
				{
					return LOCAL_URL_BASE;
				}
			}
			else
			{
				// Reached for any unrecognized name, including case variants and an empty value.
				// The addresses here are fixed literals, so ESOCIAL_URL_LOCAL has no effect, and
				// Govbr gets the portal address.
				Constantes.ConstantesSistema.PREFIXO_AMBIENTE = "INDEF_";

				if (tipo == EnumTipoUrl.Autenticacao)
				{
					return @"http://10.0.2.2:56202/login";
				}
				else if (tipo == EnumTipoUrl.Servicos)
				{
					return @"http://10.0.2.2:56202/servico";
				}
				else if (tipo == EnumTipoUrl.LoginWeb)
				{
					return DEBUG_LOCAL_LOGIN_WEB;
				}
				else
				{
					return @"http://10.0.2.2:56202/portal";
				}
			}
		}

		/// <summary>
		/// Only HOMOLOGACAO selects the HOM constant; PRODUCAO and every other name, PREPRODUCAO
		/// and DESENVOLVIMENTO included, get the PRO constant.
		/// </summary>
		public static string ObtemChavePublicaBackEnd()
		{
			if (AMBIENTE_APP.Equals("PRODUCAO"))
			{
				return CHAVE_PUBLICA_BACKEND_PRO;
			}
			else if (AMBIENTE_APP.Equals("HOMOLOGACAO"))
			{
				return CHAVE_PUBLICA_BACKEND_HOM;
			}
			else
			{
				return CHAVE_PUBLICA_BACKEND_PRO;
			}
		}

		public static string ObtemUrlLogoutGovbr()
		{
			var rota = string.Format(ROUTE_LOGOUT_GOVBR, $"{GOVBR_DEEPLINK_SCHEME}://{GOVBR_DEEPLINK_HOST}");

			// Only PRODUCAO uses the production host; PREPRODUCAO, HOMOLOGACAO and all other names
			// log out through the staging host.
			if (AMBIENTE_APP.Equals("PRODUCAO"))
				return URL_PRO_GOVBR + "/" + rota;

			return URL_STAGING_GOVBR + "/" + rota;
		}
	}
}

/*
 * Shared constants for the application: parameter keys, menu item type codes, competence direction
 * codes, environment names, payroll item (rubrica) names with their codes, gov.br access messages
 * and web view URL fragments. All members are compile-time constants except three.
 * PREFIXO_AMBIENTE and URLS_TRATAMENTO_WEBVIEW are assignable static fields.
 * VALOR_NAO_AUTORIZADO_EDICAO_RUBRICA_AMBIENTE_NACIONAL is static readonly.
 */
namespace eSocialEmpregador.Constantes
{
    public static class ConstantesSistema
    {
        /// <summary>
        /// It has no initializer, so it is null until some code assigns it. Being a static field
        /// rather than a const, it can differ at run time.
        /// </summary>
        public static string PREFIXO_AMBIENTE;
        public const string RAIZ_ESOCIAL = "eSocialEmpregador://";
        /// <summary>
        /// These are parameter keys. The string value, not the constant's name, is what gets
        /// matched. For example, PARAM_FOLHA_SELECIONADA is stored under "paramCompetencia".
        /// </summary>
        public const string PARAM_MANTER_BIOMETRIA_LIGADA = "paramManterBiometriaLigada";
        public const string PARAM_RUBRICAS_ALTERADAS = "rubricasAlteradas";
        public const string PARAM_CARREGAR_DETALHES = "carregardetalhes";
        public const string PARAM_ID_CONTRATO_EMPREGADO_SELECIONADO = "IdContratoEmpregadoSelecionado";
        public const string PARAM_INDICE_EMPREGADO_SELECIONADO_CARROUSEL_FOLHA = "IndiceEmpregadoSelecionadoCarrouselFolha";
        public const string PARAM_FOLHA_SELECIONADA = "paramCompetencia";
        public const string PARAM_BACK_PAGAMENTO = "paramBackPagamento";
        public const string PARAM_BACK_VALORES_PAGOS = "paramBackValoresPagos";
        public const string PARAM_VALORES_PAGOS = "paramValoresPagos";
        public const string PARAM_TRABALHADOR_SELECIONADO = "trabalhadorSelecionado";
        public const string PARAM_NOME_EMPREGADO_SELECIONADO = "NomeEmpregadoSelecionado";
        public const string PARAM_DEEP_LINK_TOKEN = "DeepLinkToken";
        public const string PARAM_ALIAS_URL_WEBVIEW = "AliasURLWebView";
        public const string PARAM_TITLE_WEBVIEW = "titleWebView";
        public const string PARAM_ORIGEM_ACESSO_MENU = "paramOrigemMenu";

        /// <summary>
        /// The M suffix makes this a decimal, so comparisons with decimal amounts are exact, with
        /// no binary floating-point rounding.
        /// </summary>
        public static readonly decimal VALOR_NAO_AUTORIZADO_EDICAO_RUBRICA_AMBIENTE_NACIONAL = 0.01M;

        /// <summary>
        /// The entries repeat the literals of URL_IMP_RECIBO_FERIAS, URL_IMP_TERMO_RESCISAO,
        /// URL_GERAR_GUIA_FGTS and URL_HOME_INICIAL. They are not built from those constants, so an
        /// edit to one side does not reach the other.
        /// </summary>
        public static string[] URLS_TRATAMENTO_WEBVIEW = new string[] {
            "Imprimir/ReciboFerias",
            "Imprimir/TermoRescisao",
            "/Desligamento/DesligamentoComum/GerarGuiaFGTS",
            "Home/Inicial"
        };

        /// <summary>
        /// Menu type codes run from 1 to 5 and each value is distinct, so one code picks exactly
        /// one kind of menu entry.
        /// </summary>
        public const int MENU_TIPO_TELA = 1;
        public const int MENU_TIPO_URL = 2;
        public const int MENU_TIPO_LOGOUT = 3;
        public const int MENU_TIPO_TELA_INICIO = 4;
        public const int MENU_TIPO_FERIAS = 5;

        /// <summary>
        /// The two values choose the direction in which the competence moves, toward the previous
        /// one or the next one.
        /// </summary>
        public const int COMPETENCIA_ANTERIOR = 1;
        public const int PROXIMA_COMPETENCIA = 2;

        /// <summary>
        /// Environment names are upper-case strings, so they are matched as text. MOCK matches the
        /// mock data kept in DadosMock.txt.
        /// </summary>
        public const string AMBIENTE_PRODUCAO = "PRODUCAO";
        public const string AMBIENTE_PREPRODUCAO = "PREPRODUCAO";
        public const string AMBIENTE_HOMOLOGACAO = "HOMOLOGACAO";
        public const string AMBIENTE_DESENVOLVIMENTO = "DESENVOLVIMENTO";
        public const string AMBIENTE_LOCAL = "LOCAL";
        public const string AMBIENTE_MOCK = "MOCK";

        /// <summary>
        /// These are display names. Each one pairs with the _CODIGO constant of the same prefix
        /// below, and that pairing exists only by naming.
        /// </summary>
        public const string RUBRICA_SALARIO = "Salário";
        public const string RUBRICA_HORA_EXTRA = "Hora Extra";
        public const string RUBRICA_VALE_TRANSPORTE_ADIANTAMENTO = "Vale-Transporte - Adiantamento pago em dinheiro";
        public const string RUBRICA_OUTROS_ADICIONAIS = "Outros Adicionais";
        public const string RUBRICA_ADIANTAMENTO_13 = "Adiantamento 13º";
        public const string RUBRICA_FALTAS = "Faltas";
        public const string RUBRICA_VALE_TRANSPORTE_DESCONTO = "Vale-Transporte - Desconto";
        public const string RUBRICA_DESCONTO_ADIANTAMENTO = "Desconto do adiantamento de salário";
        public const string RUBRICA_DSR = "Descanso Semanal Remunerado";

        /// <summary>
        /// Every code is "eSocial" followed by four digits.
        /// </summary>
        public const string RUBRICA_SALARIO_CODIGO = "eSocial1000";
        public const string RUBRICA_HORA_EXTRA_CODIGO = "eSocial1100";
        public const string RUBRICA_VALE_TRANSPORTE_ADIANTAMENTO_CODIGO = "eSocial1550";
        public const string RUBRICA_OUTROS_ADICIONAIS_CODIGO = "eSocial1350";
        public const string RUBRICA_ADIANTAMENTO_13_CODIGO = "eSocial1800";
        public const string RUBRICA_FALTAS_CODIGO = "eSocial5060";
        public const string RUBRICA_VALE_TRANSPORTE_DESCONTO_CODIGO = "eSocial5090";
        public const string RUBRICA_DESCONTO_ADIANTAMENTO_CODIGO = "eSocial5098";
        public const string RUBRICA_DSR_CODIGO = "eSocial1200";

        /// <summary>
        /// The 13th-salary name and code are kept apart from the monthly groups above, while
        /// following the same name and code pairing.
        /// </summary>
        public const string RUBRICA_SALARIO_13 = "Salário 13º";
        public const string RUBRICA_SALARIO_CODIGO_13 = "eSocial1810";

        /// <summary>
        /// This text is the last path segment of URL_INSTRUCOES_ACESSO_GOV_BR. It ties a returned
        /// message to the page that the message offers to open.
        /// </summary>
        public const string IDENTIFICADOR_MENSAGEM_RETORNO_PROBLEMAS_CADASTRAIS_GOV_BR = "acesso-ao-esocial-por-meio-do-gov.br";
        /// <summary>
        /// The message ends with a yes-or-no question. A yes answer corresponds to opening
        /// URL_INSTRUCOES_ACESSO_GOV_BR.
        /// </summary>
        public const string MENSAGEM_PROBLEMAS_CADASTRAIS_ACESSO_GOV_BR = "Prezado usuário: Suas credenciais no Gov.br não permitem acesso ao eSocial. Consulte as formas de integração do eSocial com o Gov.br disponíveis nas orientações do Portal e reveja seus “selos de confiabilidade”. Deseja abrir agora a página do Portal contendo as instruções?";
        public const string URL_INSTRUCOES_ACESSO_GOV_BR = "https://www.gov.br/esocial/pt-br/acesso-ao-sistema/acesso-ao-esocial-por-meio-do-gov.br";

        public const string GOVBR_LOGIN_REDIRECT_URI = "appesocial://aut";

        /// <summary>
        /// The constant's value equals its own name.
        /// </summary>
        public const string MSG_CENTER_URL_WEBVIEW = "MSG_CENTER_URL_WEBVIEW";
        public const string URL_IMP_RECIBO_FERIAS = "Imprimir/ReciboFerias";
        public const string URL_IMP_TERMO_RESCISAO = "Imprimir/TermoRescisao";
        public const string URL_GERAR_GUIA_FGTS = "/Desligamento/DesligamentoComum/GerarGuiaFGTS";
        /// <summary>
        /// This is a query-string prefix. The token value is appended directly after the equals
        /// sign.
        /// </summary>
        public const string URL_TOKEN = "?token=";
        public const string URL_HOME_INICIAL = "Home/Inicial";
    }
}

/*
 * Holds, as compile-time constants, the page names that navigation paths are built from, so every
 * caller writes a path with the same text.
 */
namespace eSocialEmpregador
{
    /// <summary>
    /// Page names as registered for navigation in App.RegisterTypes. RaizAplicativo is the
    /// absolute root: $"{RaizAplicativo}/{TelaLogin}" gives "eSocialEmpregador:///TelaLogin".
    /// </summary>
    public static class NavigationPages
    {
        /// <summary>
        /// This value comes from ConstantesSistema and must itself be a const, or this line does
        /// not compile.
        /// </summary>
        public const string RaizAplicativo = Constantes.ConstantesSistema.RAIZ_ESOCIAL;
        public const string ESocialNavigationPage = "ESocialNavigationPage";
        public const string TelaLogin = "TelaLogin";
        public const string TelaFolhaInicial = "TelaFolhaInicial";
        public const string TelaFolhaPagamento = "TelaFolhaPagamento";
        public const string TelaFolhaMesesAnteriores = "TelaFolhaMesesAnteriores";
        public const string TelaWebViewGenerica = "TelaWebViewGenerica";
        public const string TelaReajustarSalario = "TelaReajustarSalario";
        public const string TelaFeriasInicial = "TelaFeriasInicial";
        public const string TelaInformeRendimentos = "TelaInformeRendimentos";
        public const string TelaSobre = "TelaSobre";
    }
}

/*
 * Login routes: access code, gov.br, or gov.br reached through a deep link.
 */
namespace eSocialEmpregador.Enums
{
    public enum EnumTipoLogin
    {
        CodAcesso,
        GovBr,
        GovBrDeepLink,
    }
}

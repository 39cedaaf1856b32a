/*
 * URL kinds with explicit values starting at 1, so no member equals 0.
 */
namespace eSocialeEmpregador.Enums
{
    public enum EnumTipoUrl
    {
        Autenticacao= 1,
        Servicos = 2,
        Site = 3,
        LoginWeb = 4,
        Govbr = 5
    }
}

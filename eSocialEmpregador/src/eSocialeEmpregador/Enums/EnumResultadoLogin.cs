/*
 * Login outcomes: success, invalid user or password, or a general error.
 */
namespace eSocialeEmpregador.Enums
{
    public enum EnumResultadoLogin
    {
        SUCESSO,
        USUARIO_OU_SENHA_INVALIDA,
        ERRO_GERAL
    }
}

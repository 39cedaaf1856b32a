/*
 * Possible results of one biometric attempt, as returned by IBiometria.AutenticarAsync.
 */
namespace eSocialEmpregador.Enums
{
    public enum EnumAutenticacaoBiometria
    { 
        Autenticado,
        Cancelado, 
        SelecionouUtilizarCpfSenha,
        MuitasTentativasIncorretas, 
        TelaDesligou,
        Erro, 
    }
}

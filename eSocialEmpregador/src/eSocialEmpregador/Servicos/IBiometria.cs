/*
 * Checks whether the device has biometrics and runs an authentication that yields an
 * EnumAutenticacaoBiometria outcome.
 */
using eSocialEmpregador.Enums;
using System.Threading.Tasks;

namespace eSocialEmpregador.Servicos
{
    public interface IBiometria
    {
        Task<bool> AparelhoPossuiBiometriaAsync();
        Task<EnumAutenticacaoBiometria> AutenticarAsync();
    }
}

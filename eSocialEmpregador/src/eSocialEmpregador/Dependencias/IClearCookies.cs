/*
 * Platform hook that clears cookies through one parameterless call.
 */
namespace eSocialEmpregador.Dependencias
{
    public interface IClearCookies
    {
        void Clear();
    }
}

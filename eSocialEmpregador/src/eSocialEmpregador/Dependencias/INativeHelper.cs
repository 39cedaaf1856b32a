/*
 * Platform hook with a single call that closes the app.
 */
namespace eSocialEmpregador.Dependencias
{
    public interface INativeHelper
    {
        void CloseApp();
    }
}

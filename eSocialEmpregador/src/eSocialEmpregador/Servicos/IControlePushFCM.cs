/*
 * Push notification control: start it, or turn it off at the user's request.
 */
namespace eSocialEmpregador.Servicos
{
    public interface IControlePushFCM
    {
        void Inicializar();
        void DesabilitarPushAPedidoDoUsuario();
    }
}

/*
 * Receives API call timings by URI and HTTP verb; infoAdicional defaults to null.
 */
namespace eSocialEmpregador.Servicos
{
    public interface ITelemetria
    {
        void VerificarLogarTempoChamadaApi(string uri, string verboHttp, long tempoChamadaEmMilissegundos, string infoAdicional = default);
    }
}

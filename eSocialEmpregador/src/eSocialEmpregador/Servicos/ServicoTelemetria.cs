/*
 * Forwards an API call's duration to the analytics service resolved from DependencyService, as the
 * event TempoChamadaApi with four text parameters.
 */
using System.Collections.Generic;
using eSocialEmpregador.Telemetria;
using Xamarin.Forms;

namespace eSocialEmpregador.Servicos
{
    /// <summary>
    /// Sends the duration of an API call as an analytics event.
    /// </summary>
    public class ServicoTelemetria : ITelemetria
    {
        public void VerificarLogarTempoChamadaApi(string uri, string verboHttp, long tempoChamadaEmMilissegundos, string infoAdicional = default)
        {
            // The service is looked up on every call; the duration goes as text (250 ms gives
            // "250"), and null extra info goes as "".
            DependencyService.Get<IAnalyticsService>().SendEvent("TempoChamadaApi", new Dictionary<string, string>
            {
                { "Uri", uri },
                { "VerboHttp", verboHttp },
                { "TempoOperacao", tempoChamadaEmMilissegundos.ToString() },
                { "InfoAdicional", infoAdicional ?? "" }
            });
        }
    }
}

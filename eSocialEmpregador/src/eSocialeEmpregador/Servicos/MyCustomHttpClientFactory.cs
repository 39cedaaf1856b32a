using System;
using System.Net.Http;
using System.Net.Security;
using eSocialEmpregador;
using Flurl.Http.Configuration;

namespace eSocialeEmpregador.Servicos
{
    /// <summary>
    /// Flurl's client factory. Where the environment has a backend public key, a server
    /// certificate is accepted only if it is valid and carries that key.
    /// </summary>
    public class MyCustomHttpClientFactory : DefaultHttpClientFactory
    {
        public override HttpMessageHandler CreateMessageHandler()
        {
            var handler = base.CreateMessageHandler();
            string chavePublica = AppSettings.ObtemChavePublicaBackEnd();

            if (!string.IsNullOrEmpty(chavePublica) && handler is HttpClientHandler httpClientHandler)
            {
                httpClientHandler.ServerCertificateCustomValidationCallback = (mensagem, certificado, cadeia, erros) =>
                    erros == SslPolicyErrors.None && string.Equals(certificado.GetPublicKeyString(), chavePublica, StringComparison.OrdinalIgnoreCase);
            }

            return handler;
        }
    }
}

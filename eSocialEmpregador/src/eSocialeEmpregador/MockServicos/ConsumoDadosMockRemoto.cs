/*
 * Fetches mock data for a named app from a remote HTTP service, deserializing the JSON reply into
 * a DadosMock or returning null on any failure.
 */
using eSocialeEmpregador.Helpers;
using ManipulandoXML;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace eSocialeEmpregador.MockServicos
{
    public class ConsumoDadosMockRemoto
    {
        /// <summary>
        /// nomeAPP goes into the path unescaped, so "x" requests api/DadosMock/x.
        /// </summary>
        public DadosMock BuscarDadosMock(string nomeAPP)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    // Uses the ESOCIAL_URL_MOCK environment variable when set, else a fixed
                    // fallback; a malformed value throws here and yields null.
                    client.BaseAddress = new Uri(Environment.GetEnvironmentVariable("ESOCIAL_URL_MOCK") ?? "http://100.100.100.181:5000");
                    client.Timeout = TimeSpan.FromSeconds(5);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                    // Blocks the calling thread for up to the 5-second timeout. A non-success
                    // status makes GetStringAsync throw, and an empty body deserializes to null.
                    string stringRetornada = AsyncHelper.RunSync(() => client.GetStringAsync("api/DadosMock/" + nomeAPP));
                    DadosMock dadosRetornados = JsonConvert.DeserializeObject<DadosMock>(stringRetornada);

                    return dadosRetornados;

                }
                catch (Exception)
                {
                    // Null thus covers timeouts, HTTP errors, bad JSON and bad URLs alike.
                    return null;
                }
            }

        }
    }
}

extern alias servidor;
using System.Net;
using System.Net.Sockets;
using eSocial.Droid;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using EstadoServidor = servidor::Servidor.Estado;
using ServidorEsocial = servidor::Servidor.ServidorEsocial;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace eSocialEmpregador.Tests
{
    /// <summary>
    /// One phone (the host stand-in running the app) and a fresh server stand-in per test, on the
    /// port that the app's settings point at for the whole run.
    /// </summary>
    public abstract class Ambiente : IDisposable
    {
        public static readonly string Endereco;

        static Ambiente()
        {
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            Endereco = "http://127.0.0.1:" + ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            Environment.SetEnvironmentVariable("ESOCIAL_AMBIENTE", "LOCAL");
            Environment.SetEnvironmentVariable("ESOCIAL_URL_LOCAL", Endereco);
            Environment.SetEnvironmentVariable("ESOCIAL_URL_MOCK", Endereco);
        }

        protected readonly string Dados = Directory.CreateTempSubdirectory("esocial-").FullName;
        protected readonly WebApplication Servidor = ServidorEsocial.Criar(new[] { "--urls", Endereco });
        protected readonly Telefone Telefone = new Telefone();

        protected EstadoServidor Estado => Servidor.Services.GetRequiredService<EstadoServidor>();

        protected Ambiente()
        {
            Environment.SetEnvironmentVariable("ESOCIAL_DADOS", Dados);
            Servidor.StartAsync().GetAwaiter().GetResult();
        }

        protected string Iniciar() => Telefone.Iniciar();

        /// <summary>Runs the commands in order and gives the screen after the last one.</summary>
        protected string Fazer(params string[] comandos)
        {
            string tela = Telefone.Tela();
            foreach (var comando in comandos)
                tela = Telefone.Executar(comando);
            return tela;
        }

        /// <summary>
        /// Stops the server and puts in its place one that answers every request with the status and, when
        /// given, the body (0: nothing answers).
        /// </summary>
        protected WebApplication TrocarServidor(int status, string corpo = null)
        {
            Servidor.StopAsync().GetAwaiter().GetResult();
            if (status == 0)
                return null;
            var outro = WebApplication.Create(new[] { "--urls", Endereco });
            outro.Run(c => { c.Response.StatusCode = status; return corpo == null ? Task.CompletedTask : c.Response.WriteAsync(corpo); });
            outro.StartAsync().GetAwaiter().GetResult();
            return outro;
        }

        /// <summary>A document as the routes that answer a JSON string literal send it.</summary>
        protected static string Duplo(object documento) => JsonConvert.SerializeObject(JsonConvert.SerializeObject(documento));

        /// <summary>Starts the app and signs in with gov.br with the seeded code.</summary>
        protected string Entrar(string codigo = "govbr-codigo-1")
        {
            Iniciar();
            return Fazer("tap Entrar com gov.br", "link appesocial://aut?code=" + codigo);
        }

        public void Dispose()
        {
            Telefone.Dispose();
            Servidor.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)Servidor).Dispose();
            try { Directory.Delete(Dados, true); } catch (IOException) { }
        }
    }
}

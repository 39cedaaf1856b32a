// Stand-in for the Android head's own code (MainActivity and its platform services): what it registers
// for the app, how it creates the app, and where its intent filter sends esocial:// links.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Dependencias;
using eSocialEmpregador.Helpers;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using Prism;
using Prism.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace eSocial.Droid
{
    public sealed partial class Telefone : IAnalyticsService, IInformacaoApp, INativeHelper, IClearCookies, ILocalFileProvider, IPlatformInitializer
    {
        static readonly object travaLog = new object();

        static string PastaDados() => FileSystem.AppDataDirectory;

        void Registrar()
        {
            DependencyService.RegisterSingleton<IAnalyticsService>(this);
            DependencyService.RegisterSingleton<IInformacaoApp>(this);
            DependencyService.RegisterSingleton<INativeHelper>(this);
            DependencyService.RegisterSingleton<IClearCookies>(this);
            DependencyService.RegisterSingleton<ILocalFileProvider>(this);
        }

        Application CriarApp() => new App(this);

        void AbrirLink(Uri uri) => ((App)app).OnAppDeepLinkRequestReceived(uri);

        void IPlatformInitializer.RegisterTypes(IContainerRegistry containerRegistry) =>
            containerRegistry.RegisterSingleton<IControlePushFCM, ControlePushFCM>();

        /// <summary>Events and errors go to log.txt in the data folder.</summary>
        static void Log(string linha)
        {
            lock (travaLog)
                File.AppendAllText(Path.Combine(FileSystem.AppDataDirectory, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + linha + Environment.NewLine);
        }

        void IAnalyticsService.SendEvent(string eventId) => Log("event " + eventId);

        void IAnalyticsService.SendEvent(string eventId, string paramName, string value) => Log("event " + eventId + " " + paramName + "=" + value);

        void IAnalyticsService.SendEvent(string eventId, IDictionary<string, string> parameters) =>
            Log("event " + eventId + " " + string.Join(" ", (parameters ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)));

        void IAnalyticsService.LogErro(string msg) => Log("error " + msg);

        void IAnalyticsService.LogException(Exception exception) => Log("exception " + exception);

        void IAnalyticsService.GerarErroParaTeste() => throw new InvalidOperationException("Erro gerado para teste do registro de erros.");

        static Assembly Aplicativo => typeof(App).Assembly;

        string IInformacaoApp.ObtemVersao() =>
            Aplicativo.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion.Split('+')[0] ?? Aplicativo.GetName().Version.ToString();

        string IInformacaoApp.ObtemDataUltimoBuild() => File.GetLastWriteTime(Aplicativo.Location).ToString("dd/MM/yyyy HH:mm");

        string IInformacaoApp.ObtemIdAplicacaoNaLoja() => typeof(Telefone).Namespace;

        void INativeHelper.CloseApp() => Encerrar("app closed");

        void IClearCookies.Clear() => Pedido("web cookies cleared");

        string ILocalFileProvider.SaveFileToDisk(byte[] byteArray, string fileName)
        {
            var caminho = Path.Combine(FileSystem.AppDataDirectory, fileName);
            File.WriteAllBytes(caminho, byteArray);
            return caminho;
        }
    }

    /// <summary>Stand-in for the head's Firebase push control: the device gets a token once, kept in the app's settings.</summary>
    public class ControlePushFCM : IControlePushFCM
    {
        readonly DadosSettings configuracoes = new DadosSettings();

        public bool Ligado { get; private set; }

        public void Inicializar()
        {
            // The token here is a random GUID made on the device with an "fcm-" prefix, and no
            // Firebase service is contacted; a real FCM registration token is issued by Firebase
            // Cloud Messaging.
            if (string.IsNullOrEmpty(configuracoes.ObterTokenPushFCM()))
                configuracoes.SalvarTokenPushFCM("fcm-" + Guid.NewGuid().ToString("N"));
            Ligado = true;
        }

        public void DesabilitarPushAPedidoDoUsuario() => Ligado = false;
    }
}

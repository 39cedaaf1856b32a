// Stand-in for Xamarin.Forms.Platform.Android's platform services (what Forms.Init sets up on a phone):
// named sizes, the main thread, timers, the app's isolated store, the screen of a 360x640 dp phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace eSocial.Droid
{
    sealed class Plataforma : IPlatformServices, ISystemResourcesProvider, IDeserializer
    {
        static readonly HttpClient http = new HttpClient();
        readonly Laco laco;
        readonly string pasta;
        readonly Action<Uri> abrirUri;
        readonly Action sair;
        readonly Dictionary<string, object> propriedades = new Dictionary<string, object>();

        public Plataforma(Laco laco, string pasta, Action<Uri> abrirUri, Action sair)
        {
            this.laco = laco;
            this.pasta = pasta;
            this.abrirUri = abrirUri;
            this.sair = sair;
        }

        public static readonly Size Tela = new Size(360, 640);

        public void Instalar()
        {
            // The app's assemblies must be loaded for Forms to find them (OnPlatform, [Dependency]).
            foreach (var nome in typeof(Plataforma).Assembly.GetReferencedAssemblies())
                Assembly.Load(nome);
            Device.PlatformServices = this;
            Device.Info = new InfoTela();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new[] { "xamlDoubleImplicitOpHack" });
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            DependencyService.RegisterSingleton<IDeserializer>(this);
        }

        public string RuntimePlatform => Device.Android;
        public bool IsInvokeRequired => !laco.NaThread;
        /// <summary>
        /// Always Light here, whereas Android follows the system's dark-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => laco.Postar(action);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>Android's default text sizes, in dp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>A view's own size: text at about half its font size a letter, other views 40 dp.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var texto = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Placeholder;
            var largura = texto == null ? 40 : Math.Max(8, texto.Length * 7);
            var altura = 40.0;
            // Unlike Android, which measures the native view, wrapping is only estimated: a
            // 20-character text asks for 140 dp, and with a 100 dp limit it becomes 100 wide and
            // 40 × ceil(1.4) = 80 tall.
            if (!double.IsInfinity(widthConstraint) && largura > widthConstraint)
            {
                altura *= Math.Ceiling(largura / Math.Max(1, widthConstraint));
                largura = (int)widthConstraint;
            }
            return new SizeRequest(new Size(largura, altura));
        }

        public Ticker CreateTicker() => new Relogio(laco);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => laco.Postar(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new Armazenamento(Path.Combine(pasta, "isolated"));

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var resposta = await http.GetAsync(uri, cancellationToken);
            return resposta.IsSuccessStatusCode ? await resposta.Content.ReadAsStreamAsync() : null;
        }

        public void OpenUriAction(Uri uri) => abrirUri(uri);
        public void QuitApplication() => sair();

        /// <summary>
        /// Empty in this stub, whereas Android fills this dictionary with the system text styles
        /// behind Device.Styles, so those style keys are absent here.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        // Application.Properties, kept for the run.
        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(propriedades));

        /// <summary>
        /// Properties live only in this object's dictionary, whereas Forms on a phone writes them
        /// to a file in isolated storage, so here they do not outlast this Plataforma.
        /// </summary>
        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            propriedades.Clear();
            foreach (var p in properties)
                propriedades[p.Key] = p.Value;
            return Task.CompletedTask;
        }

        sealed class InfoTela : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(Tela.Width * ScalingFactor, Tela.Height * ScalingFactor);
            public override Size ScaledScreenSize => Tela;
            /// <summary>
            /// Fixed at 3, so PixelScreenSize is always 1080 × 1920, whereas Android reports the
            /// device's own density.
            /// </summary>
            public override double ScalingFactor => 3;
        }

        /// <summary>Animation frames: each frame reports a long step, so animations end at once.</summary>
        sealed class Relogio : Ticker
        {
            readonly Laco laco;
            bool ligado;

            public Relogio(Laco laco) => this.laco = laco;

            protected override void EnableTimer()
            {
                ligado = true;
                laco.Postar(Quadro);
            }

            protected override void DisableTimer() => ligado = false;

            void Quadro()
            {
                if (!ligado)
                    return;
                SendSignals(60000);
                if (ligado)
                    laco.Postar(Quadro);
            }
        }

        sealed class Armazenamento : IIsolatedStorageFile
        {
            readonly string raiz;

            public Armazenamento(string raiz)
            {
                this.raiz = raiz;
                Directory.CreateDirectory(raiz);
            }

            string Caminho(string path) => Path.Combine(raiz, path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Caminho(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Caminho(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Caminho(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Caminho(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
                Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access, share));
        }
    }
}

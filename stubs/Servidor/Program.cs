// Stand-in for the eSocial Doméstico payroll web service that the app calls through ServicosEsocial
// (AppSettings LOCAL: http://<host>:56202/login and /servico), plus the mock-data service
// (GET api/DadosMock/{app}) and the web-module page. State lives in memory (Estado), seeded from dados.json.
using System.Text;
using System.Xml.Serialization;
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servidor
{
    public static class Program
    {
        public static void Main(string[] args) => ServidorEsocial.Criar(args).Run();
    }

    public static class ServidorEsocial
    {
        public const string UrlPadrao = "http://127.0.0.1:56202";

        /// <summary>Builds (does not start) a server with a fresh copy of the seed. `--urls` overrides the
        /// address, `--dados` the seed file, `--dadosMock` the mock XML file.</summary>
        public static WebApplication Criar(string[] args, string arquivoDados = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls(UrlPadrao);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var e = Estado.Carregar(arquivoDados ?? builder.Configuration["dados"] ?? Path.Combine(AppContext.BaseDirectory, "dados.json"));
            e.ArquivoMock = builder.Configuration["dadosMock"] ?? Estado.ProcurarXmlMock();
            builder.Services.AddSingleton(e);
            var app = builder.Build();
            Rotas(app, e);
            return app;
        }

        static void Rotas(WebApplication app, Estado e)
        {
            // Answers read with ReceiveJson<string>: a JSON string literal holding the JSON document.
            IResult Duplo(Func<object> f) { lock (e) return Json(JsonConvert.SerializeObject(JsonConvert.SerializeObject(f()))); }
            // Answers read with ReceiveString/GetStringAsync: the plain JSON document.
            IResult Simples(Func<object> f) { lock (e) return Json(JsonConvert.SerializeObject(f())); }

            app.MapPost("/login/LoginEObterFolhaGovBr", async (HttpRequest r) =>
            {
                var form = await r.ReadFormAsync();
                return Simples(() => e.Entrar(form["code"], e.Dados.CodigosLogin));
            });
            app.MapPost("/login/LoginEObterFolhaDeepLink", async (HttpRequest r) =>
            {
                var form = await r.ReadFormAsync();
                return Simples(() => e.Entrar(form["dadosDeeplink"], e.Dados.TokensDeeplink));
            });

            var s = app.MapGroup("/servico").AddEndpointFilter(async (ctx, next) =>
            {
                string token = ctx.HttpContext.Request.Headers["Bearer"];
                lock (e)
                    if (token == null || !e.Sessoes.ContainsKey(token))
                        return Json(JsonConvert.SerializeObject(new ModelResult { Codigo = 2, Mensagem = "Sessão inválida ou expirada." }), 401);
                return await next(ctx);
            });
            s.MapGet("/ObterFolha", (HttpRequest r) => Duplo(() => e.ObterFolha(Q(r, "competencia"))));
            s.MapPost("/EditarRemuneracaoRascunho", async (HttpRequest r) =>
            {
                var corpo = JsonConvert.DeserializeObject<RemuneracaoEnviada>(await new StreamReader(r.Body).ReadToEndAsync());
                return Duplo(() => e.EditarRemuneracao(corpo));
            });
            s.MapGet("/FecharFolhaComPagamento", (HttpRequest r) => Duplo(() => e.FecharFolha(Q(r, "competencia"))));
            s.MapGet("/ReabrirFolha", (HttpRequest r) => Duplo(() => e.ReabrirFolha(Q(r, "competencia"))));
            s.MapGet("/ObterReciboFolha", (HttpRequest r) => Duplo(() => e.ReciboFolha(Q(r, "competencia"), L(r, "idContrato"))));
            s.MapGet("/ObterRdoc", (HttpRequest r) => Duplo(() => e.ObterRdoc(Q(r, "competencia"))));
            s.MapGet("/ListarCompetencias", (HttpRequest r) => Duplo(() => e.ListarCompetencias(Q(r, "competencia"))));
            s.MapGet("/ObterAlterarSalario", (HttpRequest r) => Duplo(() => e.ObterAlterarSalario(L(r, "idContrato"))));
            s.MapPost("/AlterarSalario", async (HttpRequest r) =>
            {
                var corpo = JObject.Parse(await new StreamReader(r.Body).ReadToEndAsync())["alterarSalario"]?.ToObject<ReajusteSalarioTrabalhador>();
                return Duplo(() => e.AlterarSalario(corpo));
            });
            s.MapGet("/ObterFiltroInformeRendimentos", () => Duplo(() => e.FiltroInforme()));
            s.MapGet("/ObterInformeRendimentos", (HttpRequest r) => Duplo(() => e.Informe(Q(r, "ano"), L(r, "IdTrabalhador"))));
            s.MapGet("/Ferias/ListarTrabalhadores", () => Simples(() => e.ListarTrabalhadores()));
            s.MapGet("/Ferias/ObterInfoPeriodoAquisitivo", (HttpRequest r) => Simples(() => e.InfoPeriodo(L(r, "idContrato"))));
            s.MapGet("/Ferias/ProgramarFerias", (HttpRequest r) => Simples(() => e.ProgramarFerias(L(r, "idPeriodoAquisitivo"), L(r, "idContrato"),
                Q(r, "dataInicio"), Q(r, "dataPagamento"), (int)L(r, "quantidadeDias"), Q(r, "vendeuFerias"))));
            s.MapGet("/Ferias/Recibo", (HttpRequest r) => Simples(() => e.ReciboFerias(L(r, "idFerias"))));
            s.MapGet("/Ferias/ExcluirFerias", (HttpRequest r) => Simples(() => e.ExcluirFerias(L(r, "idFerias"))));
            s.MapGet("/Desligamento/TermoRescisao", (HttpRequest r) => Simples(() => e.Desligamento(L(r, "idContrato"), false)));
            s.MapGet("/Desligamento/GuiaPagamento", (HttpRequest r) => Simples(() => e.Desligamento(L(r, "idContrato"), true)));
            s.MapPost("/notificacoes/CadastrarDispositivo", async (HttpRequest r) =>
            {
                var form = await r.ReadFormAsync();
                return Simples(() => e.CadastrarDispositivo(r.Headers["Bearer"], form["firebase_token"], form["PlatForm"]));
            });
            s.MapPost("/notificacoes/ObterTokenAcessoWeb", async (HttpRequest r) =>
            {
                var modulo = (string)JObject.Parse(await new StreamReader(r.Body).ReadToEndAsync())["modulo"];
                return Simples(() => e.TokenWeb(modulo, $"{r.Scheme}://{r.Host}"));
            });

            // The web-module page opened by the app's web view; its token is good once.
            app.MapGet("/web/{modulo}", (string modulo, HttpRequest r) =>
            {
                lock (e)
                {
                    var pagina = e.PaginaWeb(modulo, Q(r, "token"));
                    return pagina == null ? Results.Redirect("/web/Home/Inicial") : Results.Content(pagina, "text/html; charset=utf-8");
                }
            });
            app.MapGet("/web/Home/Inicial", () => Results.Content(Estado.Html("Sessão finalizada", "<p>Acesso expirado. Entre novamente pelo aplicativo.</p>"), "text/html; charset=utf-8"));

            app.MapGet("/api/DadosMock/{app}", (string app) =>
            {
                if (e.ArquivoMock == null || !File.Exists(e.ArquivoMock))
                    return Results.NotFound();
                using var arquivo = File.OpenRead(e.ArquivoMock);
                var dados = (ManipulandoXML.DadosMock)new XmlSerializer(typeof(ManipulandoXML.DadosMock)).Deserialize(arquivo);
                return Json(JsonConvert.SerializeObject(dados));
            });
        }

        static IResult Json(string corpo, int status = 200) => Results.Content(corpo, "application/json; charset=utf-8", Encoding.UTF8, status);

        static string Q(HttpRequest r, string nome) => r.Query[nome].FirstOrDefault();

        static long L(HttpRequest r, string nome) => long.TryParse(Q(r, nome), out var v) ? v : -1;
    }
}

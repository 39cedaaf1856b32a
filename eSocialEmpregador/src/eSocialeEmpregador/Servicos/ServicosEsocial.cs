/*
 * Wraps the eSocial web endpoints used by the app behind async methods that return typed result
 * objects: login by access code or GovBr, payroll retrieval, closing and reopening, receipts,
 * income statements, salary changes, worker lists, vacations, termination documents, push-token
 * registration and web-view URLs. Each method follows the same path. It sends an analytics event
 * stamped with the operation time, starts a Stopwatch and sends the request through Flurl with a
 * 195-second timeout. Calls made after login also carry the session token from IDadosSessao. When
 * the request finishes, the elapsed time is bucketed by TratarTempoGastoServico and sent as a
 * second event. Many responses arrive as a JSON string that is unwrapped, passed through
 * UtilFormatacao.RetirarBarrasAspasDuplas and deserialized again with Json.NET. Exceptions inside
 * a method's try block are logged by TratarLogarExcecao and returned as a status code in the
 * Codigo of an otherwise empty result.
 */
using eSocialeEmpregador.Enums;
using eSocialEmpregador;
using eSocialEmpregador.ArmazenamentoLocal;
using eSocialEmpregador.Constantes;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Dependencias;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Enums;
using eSocialEmpregador.Telemetria;
using eSocialEmpregador.Utils;
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Ferias;
using ESocial.Web.Servicos.Entidades.Result;
using Flurl;
using Flurl.Http;
using Flurl.Http.Configuration;
using Flurl.Http.Content;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Flurl.Util;
using static Xamarin.Essentials.Permissions;

namespace eSocialeEmpregador.Servicos
{
    /// <summary>
    /// Every public method except LogoutAsync wraps its whole body in try/catch. A caller learns of
    /// a failure from the Codigo of the returned object, not from an exception. The analytics calls
    /// sit inside the same try, so a failure while sending an event also ends up as an error code.
    /// </summary>
    public class ServicosEsocial : IServicosEsocial
    {
        private readonly eSocialEmpregador.Servicos.ITelemetria _telemetria;

        /// <summary>
        /// Source of the authentication token sent with each call made after login. LogoutAsync
        /// also uses it to finalize the session.
        /// </summary>
        private readonly IDadosSessao _dadosSessao;

        private readonly IDadosSeguros _dadosSeguros;
        private readonly Prism.Services.IPageDialogService _pageDialogService;
        private MD5 Md5;

        /// <summary>
        /// navigationService and controleDadosMock are received but not stored. Only the four
        /// services assigned below are kept.
        /// </summary>
        public ServicosEsocial(
            INavigationService navigationService,
            IDadosSessao dadosSessao,
            IDadosSeguros dadosSeguros,
            eSocialEmpregador.Servicos.ITelemetria telemetria,
            IPageDialogService pageDialogService,
            ControleDadosMock controleDadosMock
        )
        {
            _pageDialogService = pageDialogService;
            _dadosSessao = dadosSessao;
            _dadosSeguros = dadosSeguros;
            _telemetria = telemetria;
            Md5 = MD5.Create();

            //movida a configuração do factory para qca
            Flurl.Http.FlurlHttp
                .Configure(settings =>
                {
                    // FlurlHttp.Configure changes global Flurl settings, so this factory applies
                    // to every Flurl request in the process, not only to this class. Each new
                    // instance of the service installs it again. Requests sent before the first
                    // instance is built use whatever factory was configured earlier.
                    settings.HttpClientFactory = new MyCustomHttpClientFactory();
                });
        }
        
        /// <summary>
        /// Tratamento da quebra dos tempos da operação.
        /// adiciona a linha{"TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed)}
        /// junto com str dicionaria em cada evento
        /// Com isso podemos identificar problemas de lentidão com o servidor.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private string TratarTempoGastoServico(TimeSpan time)
        {
            // Maps the elapsed time of a request to a text bucket for analytics, starting from the
            // shortest range. For example, 2.9 s stays "0a3", 4.2 s becomes "3a5", 12 s becomes
            // "10a30" and 120 s becomes "timeout".
            string retorno = "0a3"; //Começando pelo intervalo mais curto de tempo.
            // Each range excludes its lower bound and includes its upper bound. Exactly 3.0 s is
            // still "0a3", and exactly 5.0 s is "3a5". Because no interval starts at zero, any
            // time up to and including 3 s keeps the initial value.
            if (time.TotalSeconds > 3 && time.TotalSeconds <= 5)
            {
                retorno = "3a5";
            }
            else if (time.TotalSeconds > 5 && time.TotalSeconds <= 10)
            {
                retorno = "5a10";
            }
            else if (time.TotalSeconds > 10 && time.TotalSeconds <= 30)
            {
                retorno = "10a30";
            }
            else if (time.TotalSeconds > 30 && time.TotalSeconds <= 95)
            {
                retorno = "30a95";
            }
            else if (time.TotalSeconds > 95)
            {
                // Anything above 95 s gets this label, while the requests in this class allow up
                // to 195 s before Flurl gives up. A slow but successful call can therefore also be
                // reported as "timeout".
                retorno = "timeout";
            }
            
            return retorno;
        }


        /// <summary>
        /// Execute o logon do empregador no serviço de autenticação através do CNPJ, senha e código de acesso do empregador na plataforma eSocial Web
        /// </summary>
        /// <param name="ni">CNPJ do empregador</param>
        /// <param name="senha">senha do empregador</param>
        /// <param name="codigoAcesso">Código de acesso gerado na plataforma Web par autenticação dos dados enviados ao serviço</param>
        /// <returns>AutenticarResult contendo o token para autenticação do serviço e outras informações sobre a empresa</returns>
        public async Task<AutenticarResult> LoginAsync(string ni, string senha, string codigoAcesso)
        {
            // Endpoint for the plain logon. Unlike the other logon methods, it sends no app
            // version.
            string uriAutenticacao = AppSettings.ENDPOINT_AUTENTICACAO_OAUTH;

            // The try also covers the analytics calls and the JSON parsing, so a failure in any of
            // them is turned into an error code.
            try
            {
                // The same dictionary is reused for all events of this call. TempoOperacao is
                // added to it after the request, so the LoginOK or LoginNaoRealizado event also
                // carries the time bucket.
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                                    {
                                        { "dataOperacao", DateTime.Now.ToString() }
                                    };

                DependencyService.Get<IAnalyticsService>().SendEvent("Login", dicionario);

                // The Stopwatch covers only the HTTP round trip, including reading the body. It
                // does not cover cleanup or deserialization.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // AllowAnyHttpStatus stops Flurl from throwing on 4xx or 5xx, so an error body
                // from the server is parsed like a success. The catch then sees only timeouts,
                // transport failures and parse errors. The form maps ni to username, the access
                // code to password and senha to client_secret. Keep that field layout when
                // changing the call. WithTimeout takes seconds.
                string resposta = await uriAutenticacao
                    .WithTimeout(195)
                    .AllowAnyHttpStatus()
                    .PostUrlEncodedAsync(new
                    {
                        username = ni,
                        password = codigoAcesso,
                        client_secret = senha
                    }).ReceiveString();

                stopwatch.Stop();

                // Dictionary.Add throws on a duplicate key. TempoOperacao is added exactly once
                // per call, after the request.
                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed)); 
                DependencyService.Get<IAnalyticsService>().SendEvent("TempoLogin", dicionario);
                // The raw body passes through UtilFormatacao.RetirarBarrasAspasDuplas before
                // Json.NET reads it as AutenticarResult.
                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);
                AutenticarResult response = JsonConvert.DeserializeObject<AutenticarResult>(resposta);

                // A missing or empty token only changes which analytics event is sent. The
                // response is returned either way, and the caller must check Token or Codigo. If
                // the body deserializes to null, reading Token throws and the catch returns
                // ERRO_GERAL.
                if (!string.IsNullOrEmpty(response.Token))
                {
                    DependencyService.Get<IAnalyticsService>().SendEvent("LoginOK", dicionario);
                }
                else
                {
                    DependencyService.Get<IAnalyticsService>().SendEvent("LoginNaoRealizado", dicionario);
                }

                return response;
            }
            catch (Exception ex)
            {
                // On failure, the result is built from the CNPJ that was passed in, with Codigo
                // taken from the exception. This path sends no LoginNaoRealizado event, while the
                // integrated logon methods do send one.
                return new AutenticarResult(ni)
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }


        /// <summary>
        /// Execute o logon da empresa no serviço de autenticação através do CNPJ, senha e código gerado aleatoriamente 
        /// e em seguida o retorno de todas as informações para exibição da folha de pagamento no App.
        /// </summary>
        /// <param name="ni">CNPJ do empregador</param>
        /// <param name="senha">senha do empregador</param>
        /// <param name="codigoAcesso">Código de acesso gerado na plataforma Web par autenticação dos dados enviados ao serviço</param>
        /// <returns>AutenticarResult contendo o token para autenticação do serviço e outras informações sobre a empresa</returns>
        public async Task<LoginFolhaResult> LoginObterFolhaAsync(string ni, string senha, string codigoAcesso)
        {
            // Endpoint that authenticates and returns the payroll data in the same response.
            string uriAutenticacao = AppSettings.ENDPOINT_LOGIN_E_OBTER_FOLHA;

            // The app version is read outside the try. An exception raised here reaches the caller
            // instead of becoming an error code.
            string versaoApp = DependencyService.Get<IInformacaoApp>().ObtemVersao();

            try
            {
                // ToString("g") on the enum gives the member name, here "CodAcesso". Analytics can
                // then tell the logon methods apart, because they all share the LoginIntegrado
                // event.
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                                    {
                                        { "dataOperacao", DateTime.Now.ToString() },
                                        { "metodo", EnumTipoLogin.CodAcesso.ToString("g") }
                                    };

                DependencyService.Get<IAnalyticsService>().SendEvent("LoginIntegrado", dicionario);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Same form layout as LoginAsync (ni, access code, senha), plus versaoApp. With
                // AllowAnyHttpStatus, HTTP error bodies are parsed rather than thrown.
                string resposta = await uriAutenticacao
                    .WithTimeout(195)
                    .AllowAnyHttpStatus()
                    .PostUrlEncodedAsync(new
                    {
                        username = ni,
                        password = codigoAcesso,
                        client_secret = senha,
                        versaoApp = versaoApp,
                    })
                    .ReceiveString();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempoLoginIntegrado", dicionario);

                // Unlike LoginAsync, the body is deserialized exactly as received, with no
                // RetirarBarrasAspasDuplas step.
                LoginFolhaResult response = JsonConvert.DeserializeObject<LoginFolhaResult>(resposta);

                // The token decides only the analytics event. The full LoginFolhaResult is
                // returned whether or not the logon succeeded.
                if (!string.IsNullOrEmpty(response.Token))
                {
                    DependencyService.Get<IAnalyticsService>().SendEvent("LoginOK", dicionario);
                }
                else
                {
                    DependencyService.Get<IAnalyticsService>().SendEvent("LoginNaoRealizado", dicionario);
                }

                return response;
            }
            catch (Exception ex)
            {
                // Sent without the dictionary, so this failure event has no date, method or time
                // bucket.
                DependencyService.Get<IAnalyticsService>().SendEvent("LoginNaoRealizado");

                // The failed result keeps the CNPJ that was passed in, so the caller still knows
                // which employer was tried.
                return new LoginFolhaResult(ni)
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Execute o logon do consultor no serviço de autenticação através do CPF e código gerado aleatoriamente 
        /// e em seguida o retorno de todas as informações para exibição dos empregadores do consultor.
        /// </summary>
        /// <param name="code">Código de acesso gerado na plataforma do Integra (GovBr)</param>
        /// <returns>LoginFolhaResult contendo o token para autenticação do serviço e outras informações sobre o consultor</returns>
        public async Task<LoginFolhaResult> LoginGovBrAsync(string code)
        {
            // GovBr logon. It has no CNPJ or password, only the authorization code received from
            // GovBr.
            string uriAutenticacao = AppSettings.ENDPOINT_LOGIN_GOVBR;

            string versaoApp = DependencyService.Get<IInformacaoApp>().ObtemVersao();

            try
            {
                // The metodo entry becomes "GovBr", which separates this path from the access-code
                // logon within the shared LoginIntegrado event.
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() },
                    { "metodo", EnumTipoLogin.GovBr.ToString("g") }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("LoginIntegrado", dicionario);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Only the code and the app version are sent, as a form. HTTP error statuses are
                // parsed instead of thrown.
                string resposta = await uriAutenticacao
                    .WithTimeout(195)
                    .AllowAnyHttpStatus()
                    .PostUrlEncodedAsync(new
                    {
                        code = code,
                        versaoApp = versaoApp
                    })
                    .ReceiveString();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempoLoginIntegrado", dicionario);

                // Parsed directly, with no RetirarBarrasAspasDuplas step, in the same way as
                // LoginObterFolhaAsync.
                LoginFolhaResult response = JsonConvert.DeserializeObject<LoginFolhaResult>(resposta);

                if (!string.IsNullOrEmpty(response.Token))
                {
                    DependencyService.Get<IAnalyticsService>().SendEvent("LoginOK", dicionario);
                }
                else
                {
                    DependencyService.Get<IAnalyticsService>().SendEvent("LoginNaoRealizado", dicionario);
                }

                return response;
            }
            catch (Exception ex)
            {
                DependencyService.Get<IAnalyticsService>().SendEvent("LoginNaoRealizado");

                // No identifier is available on this path, so the failed result is built with an
                // empty string.
                return new LoginFolhaResult("")
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Execute o logon do consultor no serviço de autenticação através do CPF e o token gerado no "deeplink"
        /// e em seguida o retorno de todas as informações para exibição dos empregadores do consultor.
        /// </summary>
        /// <param name="token">Token de acesso gerado na plataforma do Integra (GovBr)</param>
        /// <returns>LoginFolhaResult contendo o token para autenticação do serviço e outras informações sobre o consultor</returns>
        public async Task<LoginFolhaResult> LoginGovBrDeepLinkAsync(string token)
        {
            // Logon from the token delivered through the deep link.
            string uri = AppSettings.ENDPOINT_LOGIN_GOVBR_DEEP_LINK;

            string versaoApp = DependencyService.Get<IInformacaoApp>().ObtemVersao();

            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() },
                    { "metodo", EnumTipoLogin.GovBrDeepLink.ToString("g") }
                };

                // The metodo entry is "GovBrDeepLink" and the event name is the shared
                // LoginIntegrado.
                DependencyService.Get<IAnalyticsService>().SendEvent("LoginIntegrado", dicionario);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // The deep-link token is sent as the form field dadosDeeplink, together with
                // versaoApp.
                string resposta = await uri
                    .WithTimeout(195)
                    .AllowAnyHttpStatus()
                    .PostUrlEncodedAsync(new
                    {
                        dadosDeeplink = token,
                        versaoApp = versaoApp
                    })
                    .ReceiveString();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempoLoginIntegrado", dicionario);

                // As with the other integrated logons, the body is parsed without prior cleanup.
                LoginFolhaResult response = JsonConvert.DeserializeObject<LoginFolhaResult>(resposta);

                if (!string.IsNullOrEmpty(response.Token))
                {
                    DependencyService.Get<IAnalyticsService>().SendEvent("LoginOK", dicionario);
                }
                else
                {
                    DependencyService.Get<IAnalyticsService>().SendEvent("LoginNaoRealizado", dicionario);
                }

                return response;
            }
            catch (Exception ex)
            {
                DependencyService.Get<IAnalyticsService>().SendEvent("LoginNaoRealizado");

                // Like the GovBr logon, this path has no identifier, so the failed result is built
                // with an empty string.
                return new LoginFolhaResult("")
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para registrar o logoff e encerrar a sessão
        /// </summary>
        public async Task LogoutAsync()
        {
            // Logout makes no server request here. It sends an analytics event and finalizes the
            // local session.
            Dictionary<string, string> dicionario = new Dictionary<string, string>
                                    {
                                        { "dataOperacao", DateTime.Now.ToString() }
                                    };

            DependencyService.Get<IAnalyticsService>().SendEvent("Logout", dicionario);

            // The session is finalized only after this 100 ms pause, so the Logout event is sent
            // first and the session data is cleared afterwards.
            await Task.Delay(100);
            // After this call, ObterTokenAutenticacaoCorrente serves whatever IDadosSessao holds
            // after finalization. Authenticated calls need a new logon.
            _dadosSessao.FinalizarSessao();
        }

        /// <summary>
        /// Trata a exceção de erro de comunicação com o servidor
        /// </summary>
        private int TratarLogarExcecao(Exception ex, [CallerMemberName] string nomeMetodo = "")
        {
            // This check must come before the general FlurlHttpException test. In Flurl the
            // timeout exception derives from FlurlHttpException and would otherwise take that
            // branch. nomeMetodo is filled by CallerMemberName with the calling public method, for
            // example "ObterFolhaAsync".
            if (ex is Flurl.Http.FlurlHttpTimeoutException)
            {
                // Timeouts log both the exception and a message, and always map to ERRO_GERAL.
                DependencyService.Get<IAnalyticsService>().LogException(ex);
                DependencyService.Get<IAnalyticsService>().LogErro($"Erro {nomeMetodo} (ERRO GERAL - TIMEOUT)");
                return StatusRetornoServico.ERRO_GERAL;
            }
            else if (ex is Flurl.Http.FlurlHttpException flurlEx)
            {
                // HTTP failures are classified by status code in TrataExcecaoHttpFlurl.
                return TrataExcecaoHttpFlurl(flurlEx, nomeMetodo);
            }
            else
            {
                // Any other exception also maps to ERRO_GERAL. Examples are a JSON parse error or
                // a NullReferenceException from a null response. Only the message is logged, not
                // the exception object.
                DependencyService.Get<IAnalyticsService>().LogErro($"Erro {nomeMetodo} (ERRO GERAL) : {ex.Message}");
                return StatusRetornoServico.ERRO_GERAL;
            }
        }

        /// <summary>
        /// Turns an HTTP failure into a StatusRetornoServico code. 401 and 403 become
        /// SESSAO_EXPIRADA and 404 becomes NENHUMA_INFORMACAO_ENCONTRADA. Every other case becomes
        /// ERRO_GERAL.
        /// </summary>
        private int TrataExcecaoHttpFlurl(Flurl.Http.FlurlHttpException flurlEx, string nomeMetodo)
        {
            // The status is null when no response was received, for example on a connection
            // failure. That case goes to the final else.
            HttpStatusCode? httpStatus = flurlEx.Call?.Response?.ResponseMessage.StatusCode;
            if (httpStatus.HasValue)
            {
                // Nullable<HttpStatusCode>.Equals compares the wrapped value, so a 401 response
                // matches Unauthorized here. These two codes and 404 are returned without logging
                // anything.
                if (httpStatus.Equals(HttpStatusCode.Unauthorized) ||
                    httpStatus.Equals(HttpStatusCode.Forbidden))
                {
                    return StatusRetornoServico.SESSAO_EXPIRADA;
                }
                else if (httpStatus.Equals(HttpStatusCode.NotFound))
                {
                    // A 404 is treated as empty data rather than as an error, so callers can show
                    // an empty state.
                    return StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                }
                else
                {
                    // Any other status, for example 500, is recorded as an event, a log line and
                    // an exception before falling through to ERRO_GERAL.
                    var valoresEvento = new Dictionary<string, string>
                    {
                        { "httpStatusErro", httpStatus.ToString() },
                        { "flurlEx.Message", flurlEx.Message }
                    };

                    // The event name includes the caller, for example
                    // "API_Erro_EmitirReciboAsync", so each endpoint gets its own error event.
                    DependencyService.Get<IAnalyticsService>().SendEvent($"API_Erro_{nomeMetodo}", valoresEvento);
                    // The cast gives the numeric status in the message, so a 500 response logs
                    // "HTTP 500".
                    DependencyService.Get<IAnalyticsService>().LogErro($"Erro {nomeMetodo} (HTTP {(int)httpStatus.Value}) : {flurlEx.Message}");
                    DependencyService.Get<IAnalyticsService>().LogException(flurlEx);
                }
            }
            else
            {
                // No response at all: only the Flurl message is recorded, since there is no status
                // to report.
                var valoresEvento = new Dictionary<string, string>
                {
                    { "flurlEx.Message", flurlEx.Message }
                };
                DependencyService.Get<IAnalyticsService>().SendEvent($"API_Erro_{nomeMetodo}", valoresEvento);
                DependencyService.Get<IAnalyticsService>().LogErro($"Erro {nomeMetodo} (FlurlHttpException) : {flurlEx.Message}");
                DependencyService.Get<IAnalyticsService>().LogException(flurlEx);
            }

            // Reached by every case that did not return earlier above.
            return StatusRetornoServico.ERRO_GERAL;
        }


        /// <summary>
        /// Serviço para retorno da folha de pagamento do empregador
        /// </summary>
        public async Task<FolhaPagamento> ObterFolhaAsync()
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterFolha", dicionario);

                // The ?? "" keeps uri non-null if the setting is missing. Flurl then receives an
                // empty address, and the call fails inside the try.
                string uri = AppSettings.ENDPOINT_FOLHA ?? "";

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // The token is sent in a header literally named "Bearer", not in an Authorization
                // header. ReceiveJson<string> expects the body to be a JSON string literal whose
                // content is itself JSON, so the payload is decoded twice. A 401 or 403 here
                // throws and becomes SESSAO_EXPIRADA.
                string resposta = await uri
                    .WithTimeout(195)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempoObterFolha", dicionario);

                // The unwrapped string is cleaned, then deserialized into FolhaPagamento.
                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);
                FolhaPagamento response = JsonConvert.DeserializeObject<FolhaPagamento>(resposta);
                return response;
            }
            catch (Exception ex)
            {
                return new FolhaPagamento()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para retorno da folha de pagamento do empregador por competencia informada na url com parametro competencia=(AAAAMM)
        /// </summary>
        /// <param name="competencia">Competência 6 dígitos(AAAAMM) Ex. 202112 </param>
        public async Task<FolhaPagamento> ObterFolhaAsync(string competencia)
        {
            try
            {
                // Dictionary<string,string> accepts a null value, so a null competencia does not
                // fail here. It is recorded as an empty value.
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "competencia", competencia },
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterFolhaCompetencia", dicionario);

                string uri = AppSettings.ENDPOINT_FOLHA;

                // With NullValueHandling.Remove, a null competencia is left out of the URL instead
                // of being sent as an empty parameter. For "202112", the request ends with
                // ?competencia=202112.
                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("competencia", competencia);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Same endpoint as the parameterless overload. Only the competencia query
                // parameter selects a specific month.
                string resposta = await uri
                    .WithTimeout(195)
                    .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();
                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                // The time-bucket event name differs from the parameterless overload,
                // "TempObterFolhaCom" instead of "TempoObterFolha", so the two calls can be told
                // apart in analytics.
                DependencyService.Get<IAnalyticsService>().SendEvent("TempObterFolhaCom", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);
                FolhaPagamento response = JsonConvert.DeserializeObject<FolhaPagamento>(resposta);
                return response;
            }
            catch (Exception ex)
            {
                return new FolhaPagamento()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }



        /// <summary>
        /// Serviço para exibir o relatório de valores pagos 
        /// </summary>
        /// <param name="competencia">Competência 6 dígitos(AAAAMM) Ex. 202112 </param>
        public async Task<RdocResult> ObterValoresPagosAsync(string competencia)
        {
            try
            {

                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "competencia", competencia },
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterValoresPagos", dicionario);

                // Paid-values report for one competencia, returned as RdocResult.
                string uri = AppSettings.ENDPOINT_OBTER_VALORES_PAGOS;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("competencia", competencia);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Same double-decoded JSON-string response and token header as the payroll calls.
                string resposta = await uri
                    .WithTimeout(195)
                    .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempObterValPago", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);
                // The fully qualified type name is used here. The result is deserialized from the
                // cleaned text.
                RdocResult response = JsonConvert.DeserializeObject<ESocial.Web.Servicos.Entidades.Result.RdocResult>(resposta);
                return response;
            }
            catch (Exception ex)
            {
                return new RdocResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }


        /// <summary>
        /// Serizo paa fechamento da folha de pagamento.
        /// 
        /// </summary>
        public async Task<FechamentoFolhaResult> EncerrarFolhaAsync(string competencia)
        {

            try
            {

                Dictionary<string, string> dicionario = new Dictionary<string, string>
                                    {
                                        { "competencia", competencia },
                                        { "dataOperacao", DateTime.Now.ToString() }
                                    };

                DependencyService.Get<IAnalyticsService>().SendEvent("EncerrarFolha", dicionario);

                // Closing the payroll uses a GET with the competencia in the query. Nothing is
                // sent in a body.
                string uri = AppSettings.ENDPOINT_ENCERRAR_FOLHA;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("competencia", competencia);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Without AllowAnyHttpStatus, a rejected closing comes back as a
                // FlurlHttpException and is mapped by TrataExcecaoHttpFlurl.
                string resposta = await uri
                    .WithTimeout(195)
                    .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempoEncerrarFoha", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                // The replacements run on the cleaned JSON text before it is parsed. Every <br/>
                // becomes a line break and <b> and </b> are removed, so messages reach the app as
                // plain text. Such sequences in field names or any other value are replaced as
                // well.
                resposta = resposta.Replace("<br/>", "\n");
                resposta = resposta.Replace("</b>", "");
                resposta = resposta.Replace("<b>", "");

                // Parsed after the HTML cleanup, so FechamentoFolhaResult only ever sees the
                // plain-text form.
                FechamentoFolhaResult response = JsonConvert.DeserializeObject<FechamentoFolhaResult>(resposta);

                // The follow-up event fires only when the server answers with Codigo 0. Any other
                // code returns the response without it.
                if (response.Codigo == 0)
                {
                    // Clearing drops the TempoOperacao entry, so AposEncerrarFolha carries only
                    // competencia and a fresh timestamp.
                    dicionario.Clear();

                    dicionario.Add("competencia", competencia);
                    dicionario.Add("dataOperacao", DateTime.Now.ToString());

                    DependencyService.Get<IAnalyticsService>().SendEvent("AposEncerrarFolha", dicionario);
                }
                return response;

            }
            catch (Exception ex)
            {
                return new FechamentoFolhaResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para emitir o recibo de pagamento do colaborados(trabalhador) na competência informada
        /// </summary>
        /// <param name="competencia">Competência 6 dígitos(AAAAMM) Ex. 202112 no formato string</param>
        /// <param name="idContrato">contrato de trabalhode para exibir o recibo</param>
        public async Task<ReciboFolhaResult> EmitirReciboAsync(string competencia, long idContrato)
        {
            try
            {
                // Unlike most calls, this event carries neither the competencia nor the contract
                // id, only the time.
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() },

                };

                DependencyService.Get<IAnalyticsService>().SendEvent("EmitirRecibo", dicionario);

                string uri = AppSettings.ENDPOINT_OBTER_RECIBO_FOLHA;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                // The long contract id is sent as text. For example, 123 becomes idContrato=123
                // next to competencia.
                queryParams.Add("idContrato", idContrato.ToString());
                queryParams.Add("competencia", competencia);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                string resposta = await uri
                    .WithTimeout(195)
                    .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempEmitirRecibo", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                // Only <br/> is converted here. Bold tags, if present, are left in the text,
                // unlike in EncerrarFolhaAsync.
                resposta = resposta.Replace("<br/>", "\n");

                ReciboFolhaResult response = JsonConvert.DeserializeObject<ReciboFolhaResult>(resposta);
                // Deserialized from the cleaned text with line breaks in place of <br/>.
                return response;
            }
            catch (Exception ex)
            {
                return new ReciboFolhaResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para obter filtro(filtroAno) da folha de pagamento para o informe de rendimento
        /// </summary>
        public async Task<FiltroInformeRendimentosResult> ObterFiltroInformeRendimentosAsync()
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterFiltroInformeRendimento", dicionario);

                // No query parameters; the token identifies whose filter is returned.
                string uri = AppSettings.ENDPOINT_OBTER_FILTRO_INFORME_RENDIMENTOS ?? "";

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                string resposta = await uri
                    .WithTimeout(195)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempObterFiltroInfRendimentos", dicionario);

                // Escaped quotes (backslash followed by a quote) are first replaced with the
                // typographic quote ”. The quotes inside values then survive the following cleanup
                // step as visible characters.
                resposta = resposta.Replace("\\\"", "”");

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                // After that cleanup, <br/> markers become line breaks before parsing.
                resposta = resposta.Replace("<br/>", "\n");

                FiltroInformeRendimentosResult response = JsonConvert.DeserializeObject<FiltroInformeRendimentosResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new FiltroInformeRendimentosResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviç para o infor de rendimentos, usado na solicitação do usuario para exibir o informe e registra-lo no portal do trabalahador gov.br
        /// </summary>
        /// <param name="ano">Parametro do ano na string, formato exibido no app "aaaa"</param>
        /// <param name="IdTrabalhador">id no formato long</param>
        public async Task<ReciboFolhaResult> ObterInformeRendimentosAsync(string ano, long? IdTrabalhador)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "ano", ano },
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterInformeRendimentos", dicionario);

                string uri = AppSettings.ENDPOINT_OBTER_INFORME_RENDIMENTOS;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                // A null IdTrabalhador still produces a parameter, because ToString on an empty
                // long? returns "". The request then carries an empty IdTrabalhador, and Remove
                // does not drop it since the value is not null.
                queryParams.Add("IdTrabalhador", IdTrabalhador.ToString());
                queryParams.Add("ano", ano);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Same GET pattern as the other reports: query parameters, token header and a
                // double-decoded JSON-string body.
                string resposta = await uri
                    .WithTimeout(195)
                    .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempInfRendimentos", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                // The informe reuses the ReciboFolhaResult type of the payroll receipt.
                ReciboFolhaResult response = JsonConvert.DeserializeObject<ReciboFolhaResult>(resposta);

                // As in EncerrarFolhaAsync, the follow-up event fires only when Codigo is 0. Clear
                // drops TempoOperacao so the event holds only ano and a new timestamp.
                if (response.Codigo == 0)
                {
                    dicionario.Clear();

                    dicionario.Add("ano", ano);
                    dicionario.Add("dataOperacao", DateTime.Now.ToString());

                    DependencyService.Get<IAnalyticsService>().SendEvent("ResultadoInfRendimentos", dicionario);
                }
                return response;
            }
            catch (Exception ex)
            {
                return new ReciboFolhaResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para editar as remunerações diretamente no servidor eSocial.
        /// </summary>
        /// <param name="remuneracao">Model do tipo: 
        /// eSocialEmpregador.Entidades.RemuneracaoTrabalhador
        /// Dever ser enviado a estrutura completa vinda do serviço (ObterFolhaAsync);
        /// lista de itens: rdocPeriodoRemuneracoes;
        /// </param>
        /// <returns>retorna evento:status remuneracoes recalculadas, apos isso deve-se atualizar a camada local
        ///  atravês do serviço de (ObterFolhaAsync) </returns>
        public async Task<FolhaPagamento> EditarRemuneracaoTrabalhadorAsync(RemuneracaoTrabalhador remuneracao)
        {
            try
            {
                // remuneracao.competencia is read before any request. A null remuneracao throws
                // here, and the catch returns ERRO_GERAL.
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "competencia", remuneracao.competencia},
                    { "dataOperacao", DateTime.Now.ToString() }
                };
                DependencyService.Get<IAnalyticsService>().SendEvent("EditarRemuneracao", dicionario);

                string uri = AppSettings.ENDPOINT_EDITAR_REMUNERACAO_TRABALHADOR;

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // The whole model is serialized as the JSON body. The server answers with a JSON
                // string holding the recalculated payroll.
                string resposta = await uri
                    .WithTimeout(195)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .PostJsonAsync(remuneracao)
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempEditarRemuneracao", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                // The caller receives the payroll returned by this call. The local copy is updated
                // separately through ObterFolhaAsync.
                return JsonConvert.DeserializeObject<FolhaPagamento>(resposta);

            }
            catch (Exception ex)
            {
                return new FolhaPagamento()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para retorno da lista do meses de competencia da folha de pagamento,
        /// ordenado do mais recente para o mais antigo
        /// </summary>
        public async Task<ListarCompetenciaResult> ObterListaDeFolhasAsync()
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterListaFolhas", dicionario);

                // Without a competencia the server decides what to return, and the token
                // identifies the employer.
                string uri = AppSettings.ENDPOINT_OBTER_LISTA_FOLHAS ?? "";

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                string resposta = await uri
                    .WithTimeout(195)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempObterListaFolhas", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);
                ListarCompetenciaResult response = JsonConvert.DeserializeObject<ListarCompetenciaResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new ListarCompetenciaResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Resgatar a lista de competecias relacionadas ao empregador, o formato da competência correto para passar a competencia como parametro seria: 
        /// AAAA = 4 digitos(ano); MM = 2 digitos(Mês); Ex: 202205
        /// Se desejar que envie em branco ou null os parametros de competencia para que retorne a ultima competencia descrita no formato pronto para exibição no app, desta forma:
        /// Referência: Mês Atual Ano EX: Referência: Agosto 2021  
        /// </summary>
        /// <param name="competencia">Null e vazio para retornar a ultima competencia disponivel</param>
        public async Task<ListarCompetenciaResult> ObterListaDeFolhasAsync(string competencia)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "competencia", competencia },
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterListaFolhasCompetencia", dicionario);

                string uri = AppSettings.ENDPOINT_OBTER_LISTA_FOLHAS ?? "";

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                // A null competencia is removed from the URL by NullValueHandling.Remove. The call
                // then matches the parameterless overload apart from the analytics event names.
                queryParams.Add("competencia", competencia);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // As with the other lookups, HTTP errors throw and are mapped in the catch, and
                // the body is a JSON string that is decoded twice.
                string resposta = await uri
                    .WithTimeout(195)
                    .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempoObtListaFolhasCompetencia", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);
                ListarCompetenciaResult response = JsonConvert.DeserializeObject<ListarCompetenciaResult>(resposta);
                return response;
            }
            catch (Exception ex)
            {
                return new ListarCompetenciaResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Resgatar as informações necessarias para alterar de dados do salario do colaborador.
        /// É necessario passar o ContratoTrabalhadorId em formato string.
        /// </summary>
        /// <param name="idContrato">ContratoTrabalhadorId</param>
        public async Task<AlterarSalarioResult> ObterAlterarSalarioAsync(string idContrato)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterAlterarSalarioAsync", dicionario);

                string uri = AppSettings.ENDPOINT_OBTER_ALTERAR_SALARIO ?? "";

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                // The contract id is already a string here. A null value is dropped from the URL
                // by NullValueHandling.Remove.
                queryParams.Add("idContrato", idContrato);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                string resposta = await uri
                    .WithTimeout(195)
                    .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempObterAlterarSalario", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                AlterarSalarioResult response = JsonConvert.DeserializeObject<AlterarSalarioResult>(resposta);
                
                // An error answer may come without the adjustment; it goes back with its own code.
                if (response.ReajusteSalarioTrabalhador == null)
                    return response;

                //Tratativa de precisão das casas decimais.
                string textoSalario = response.ReajusteSalarioTrabalhador.ValorSalarioAntesAlteracao.ToString();
                // Restores two decimal places when the salary prints with one. For example, 1500.0
                // prints as "1500.0", becomes "1500.00" and parses back to a decimal with scale 2,
                // so later displays show 1500.00. Both the dot and the comma forms are checked,
                // because ToString and decimal.Parse both follow the current culture.
                if (textoSalario.EndsWith(".0") || textoSalario.EndsWith(",0"))
                {
                    textoSalario += "0";
                }  
                // Values that do not end in ".0" or ",0", such as "1500.50", are parsed back
                // unchanged. The round trip only alters the decimal's scale, never its value.
                response.ReajusteSalarioTrabalhador.ValorSalarioAntesAlteracao =  decimal.Parse(textoSalario);

                return response;
            }
            catch (Exception ex)
            {
                return new AlterarSalarioResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para efetuar a alteração do salario do colaborados(trabalhador)
        /// </summary>
        /// <param name="alterarSalario">Classe ReajusteSalarioTrabalhador Todas as informações da classe devem ser passadas.</param>
        public async Task<AlterarSalarioResult> AlterarSalarioAsync(ESocial.Web.Servicos.Entidades.ReajusteSalarioTrabalhador alterarSalario)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };
                DependencyService.Get<IAnalyticsService>().SendEvent("AlterarSalarioAsync", dicionario);

                // Endpoint that applies the salary change prepared from ObterAlterarSalarioAsync.
                string uri = AppSettings.ENDPOINT_ALTERAR_SALARIO ?? "";

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // The adjustment is nested inside an AlterarSalario wrapper, so the JSON body
                // carries it under the wrapper's alterarSalario property rather than at the top
                // level.
                AlterarSalario objAlterarSalario = new AlterarSalario();
                objAlterarSalario.alterarSalario = alterarSalario;

                // Posted as JSON with the session token. The server replies with a JSON string
                // that is decoded twice, like the lookups.
                string resposta = await uri
                    .WithTimeout(195)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .PostJsonAsync(objAlterarSalario)
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempoAlterarSalario", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                // The reply is parsed as AlterarSalarioResult, without the decimal-scale
                // adjustment done in ObterAlterarSalarioAsync.
                AlterarSalarioResult response = JsonConvert.DeserializeObject<AlterarSalarioResult>(resposta);
                
                return response;
            }
            catch (Exception ex)
            {
                return new AlterarSalarioResult
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para reabrir a folha de pagamento de uma competencia.
        /// usar o formato: AAAAMM EX: 202109
        /// </summary>
        /// <param name="competencia">Referente a competencia da folha de pagamento, formato AAAAMM EX: 202109"</param>
        public async Task<ReabrirFolhaResult> ReabrirFolhaAsync(string competencia)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                                    {
                                        { "dataOperacao", DateTime.Now.ToString() },
                                        { "competencia", competencia }
                                    };
                DependencyService.Get<IAnalyticsService>().SendEvent("ReabrirFolhaAsync", dicionario);

                // Reopening uses a GET with the competencia in the query, mirroring
                // EncerrarFolhaAsync.
                string uri = AppSettings.ENDPOINT_REABRIR_FOLHA ?? "";
                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("competencia", competencia);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // SetQueryParams is called here without an explicit NullValueHandling. Flurl's
                // default handling then decides what happens to a null competencia.
                string resposta = await uri
                    .WithTimeout(195)
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .SetQueryParams(queryParams)
                    .GetAsync()
                    .ReceiveJson<string>();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempoReabrirFolha", dicionario);

                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                // Parsed after cleanup. Unlike EncerrarFolhaAsync, no HTML markers are removed
                // from the reply.
                ReabrirFolhaResult response = JsonConvert.DeserializeObject<ReabrirFolhaResult>(resposta);
                return response;
            }
            catch (Exception ex)
            {
                return new ReabrirFolhaResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para retorno da lista de trabalhadores retorna a lista de colaboradores
        /// associados na empresa, código status do colaborador e seu desligamento "quando houver"
        /// </summary>
        public async Task<ListarTrabalhadorResult> ObterListaTrabalhadoresAsync()
        {
            try
            {

                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterListaTrabalhadoresAsync", dicionario);

                // The list covers the employer identified by the session token, so no query
                // parameters are sent.
                string uri = AppSettings.ENDPOINT_OBTER_LISTA_TRABALHADORES;

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // AllowAnyHttpStatus is set, so here a 401 or 404 body is parsed as
                // ListarTrabalhadorResult instead of being mapped to SESSAO_EXPIRADA or
                // NENHUMA_INFORMACAO_ENCONTRADA. GetStringAsync reads the raw body with no
                // JSON-string unwrapping.
                string resposta = await uri
                        .WithTimeout(195)
                        .AllowAnyHttpStatus()
                        .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                        .GetStringAsync();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempObterListaTrabalhadoresAsync", dicionario);

                // Cleaned and then parsed once, since the raw text is already the JSON object.
                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                ListarTrabalhadorResult response = JsonConvert.DeserializeObject<ListarTrabalhadorResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new ListarTrabalhadorResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para retornar os períodos aquisitivos para gestão de férias.
        /// Deverá ser enviado o param idContrato
        /// </summary>
        /// <param name="idContrato">id do contrato do trabalhador</param>
        public async Task<InformacoesPeriodoAquisitivoResult> ObterPeriodoAquisitivoFeriasAsync(string idContrato)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ObterPeriodoAquisitivoFeriasAsync", dicionario);

                // Endpoint returning the acquisition periods used to schedule vacations.
                string uri = AppSettings.ENDPOINT_OBTER_PERIODOAQUISITIVOFERIAS;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("idContrato", idContrato);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Raw body read with GetStringAsync. With no AllowAnyHttpStatus, HTTP errors throw
                // and are mapped in the catch.
                string resposta = await uri
                        .WithTimeout(195)
                        .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                        .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                        .GetStringAsync();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempObterPeriodoAquisitivoFeriasAsync", dicionario);

                // The raw body goes through the same cleanup as the JSON-string responses before a
                // single parse.
                resposta = UtilFormatacao.RetirarBarrasAspasDuplas(resposta);

                InformacoesPeriodoAquisitivoResult response = JsonConvert.DeserializeObject<InformacoesPeriodoAquisitivoResult>(resposta);

                return response;
            } 
            catch(Exception ex)
            {
                return new InformacoesPeriodoAquisitivoResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para efetuar o agendamneot das férias
        /// Parametros(long idPeriodoAquisitivo, string idContrato, DateTime dataInicio, DateTime dataPagamento, int quantidadeDias, bool vendeuFerias)
        /// </summary>
        /// <param name="idPeriodoAquisitivo">Periodo Aquisitivo para o cálculo</param>
        /// <param name="idContrato">Contrato do funcionário(a)</param>
        /// <param name="dataInicio">Data de inicio das férias</param>
        /// <param name="dataPagamento">Data do pagamento do adiantamento</param>
        /// <param name="quantidadeDias">Quantidade dos dias de férias</param>
        /// <param name="vendeuFerias">Se o funcionário vendeu férias</param>
        public async Task<ModelResult> ProgramarFeriasAsync(long idPeriodoAquisitivo, string idContrato, DateTime dataInicio, DateTime dataPagamento, int quantidadeDias, bool vendeuFerias)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ProgramarFeriasAsync", dicionario);


                string uri = AppSettings.ENDPOINT_PROGRAMAR_FERIAS;

                // The six scheduling values all travel as query parameters of a GET. Flurl
                // converts the long, DateTime, int and bool values to text.
                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("idPeriodoAquisitivo", idPeriodoAquisitivo);
                queryParams.Add("idContrato", idContrato);
                queryParams.Add("dataInicio", dataInicio);
                queryParams.Add("dataPagamento", dataPagamento);
                queryParams.Add("quantidadeDias", quantidadeDias);
                queryParams.Add("vendeuFerias", vendeuFerias);


                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Nothing is sent in a body. A null idContrato is the only value that Remove can
                // drop, since the other parameters are value types.
                string resposta = await uri
                        .WithTimeout(195)
                        .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                        .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                        .GetStringAsync();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempProgramarFeriasAsync", dicionario);
                                
                // The body is parsed as received, with no RetirarBarrasAspasDuplas step, into the
                // generic ModelResult.
                ModelResult response = JsonConvert.DeserializeObject<ModelResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new ModelResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }


        /// <summary>
        /// Serviço para exibir pdf do adiantamento de férias
        /// </summary>
        /// <param name="idFerias">Id das ferias</param>
        public async Task<ReciboFeriasResult> EmitirReciboAdiantamentoFeriasAsync(long idFerias)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("EmitirReciboAdiantamentoFeriasAsync", dicionario);


                // Returns the vacation-advance receipt. Its content comes back inside
                // ReciboFeriasResult.
                string uri = AppSettings.ENDPOINT_RECIBO_FERIAS;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("idFerias", idFerias);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Only idFerias is sent, as a long query parameter. The raw body is read without
                // JSON-string unwrapping.
                string resposta = await uri
                        .WithTimeout(195)
                        .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                        .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                        .GetStringAsync();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempEmitirReciboAdiantamentoFeriasAsync", dicionario);

                // Parsed directly with no cleanup, like the other vacation and termination calls.
                ReciboFeriasResult response = JsonConvert.DeserializeObject<ReciboFeriasResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new ReciboFeriasResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }


        /// <summary>
        /// Serviço para excluir as ferias. 
        /// </summary>
        /// <param name="idFerias">Id das ferias</param>
        public async Task<ModelResult> ExcluirFeriasAsync(long idFerias)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("ExcluirFeriasAsync", dicionario);


                // Deletion is also done through a GET with idFerias in the query string.
                string uri = AppSettings.ENDPOINT_EXCLUIR_FERIAS;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("idFerias", idFerias);


                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // With no AllowAnyHttpStatus, a refused deletion throws, and its status is mapped
                // by TrataExcecaoHttpFlurl.
                string resposta = await uri
                        .WithTimeout(195)
                        .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                        .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                        .GetStringAsync();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempExcluirFeriasAsync", dicionario);

                // The result is the generic ModelResult. Codigo reports whether the deletion was
                // accepted.
                ModelResult response = JsonConvert.DeserializeObject<ModelResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new ModelResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }


        /// <summary>
        /// Serviço para exibir pdf da rescisão
        /// </summary>
        /// <param name="idContrato">Id do contrato descontinuado</param>
        public async Task<ReciboFeriasResult> EmitirTermoRecisaoAsync(long idContrato)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("EmitirTermoRecisaoAsync", dicionario);


                // Endpoint for the termination document of a closed contract.
                string uri = AppSettings.ENDPOINT_TERMO_RECISAO;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("idContrato", idContrato);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                string resposta = await uri
                        .WithTimeout(195)
                        .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                        .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                        .GetStringAsync();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempEmitirTermoRecisaoAsync", dicionario);

                // The termination document reuses ReciboFeriasResult, the same type as the
                // vacation receipt.
                ReciboFeriasResult response = JsonConvert.DeserializeObject<ReciboFeriasResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new ReciboFeriasResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Serviço para exibir pdf do DAE Recisiorio
        /// </summary>
        /// <param name="idContrato">Id do contrato descontinuado</param>
        public async Task<ReciboFeriasResult> EmitirDAERecisorioAsync(long idContrato)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("EmitirDAERecisorioAsync", dicionario);


                // Endpoint for the DAE of the termination, keyed by the same contract id.
                string uri = AppSettings.ENDPOINT_DAE_RECISORIO;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();
                queryParams.Add("idContrato", idContrato);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                string resposta = await uri
                        .WithTimeout(195)
                        .SetQueryParams(queryParams, Flurl.NullValueHandling.Remove)
                        .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                        .GetStringAsync();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempEmitirDAERecisorioAsync", dicionario);

                // Also parsed into ReciboFeriasResult with no cleanup step.
                ReciboFeriasResult response = JsonConvert.DeserializeObject<ReciboFeriasResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new ReciboFeriasResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Registers the device's push token with the server for the logged-in session.
        /// </summary>
        public async Task<ModelResult> RegistrarTokenPushAsync(string tokenPushFCM)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() }
                };

                DependencyService.Get<IAnalyticsService>().SendEvent("RegistrarTokenPushAsync", dicionario);

                string uri = AppSettings.ENDPOINT_REGISTRAR_TOKEN_PUSH;

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Sent as a form with firebase_token and PlatForm, the platform name from
                // CrossDeviceInfo. AllowAnyHttpStatus means an HTTP error body is parsed as
                // ModelResult instead of raising an exception.
                string resposta = await uri
                    .WithTimeout(195)
                    .AllowAnyHttpStatus()
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .PostUrlEncodedAsync(new
                    {
                        firebase_token = tokenPushFCM,
                        PlatForm = Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform.ToString()
                    })
                    .ReceiveString();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempRegistrarTokenPushAsync", dicionario);
                // Parsed directly. A body that deserializes to null is returned as null, since
                // nothing here reads from it.
                ModelResult response = JsonConvert.DeserializeObject<ModelResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new ModelResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }

        /// <summary>
        /// Asks the server for the data needed to open the chosen web module in a web view.
        /// </summary>
        public async Task<TokenWebviewResult> ObterUrlWebAsync(EnumWebView webView)
        {
            try
            {
                Dictionary<string, string> dicionario = new Dictionary<string, string>
                {
                    { "dataOperacao", DateTime.Now.ToString() },
                };

                // The analytics names refer to a login-web token rather than to this method's
                // name.
                DependencyService.Get<IAnalyticsService>().SendEvent("ObterTokenLoginWebAsync", dicionario);

                string uri = AppSettings.ENDPOINT_OBTER_TOKEN_LOGIN_WEB;

                IDictionary<string, Object> queryParams = new Dictionary<string, Object>();

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // The module is sent as a JSON body whose modulo field holds the enum member's
                // name from ToString. HTTP error statuses are parsed rather than thrown.
                string resposta = await uri
                    .WithTimeout(195)
                    .AllowAnyHttpStatus()
                    .WithHeader("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente())
                    .PostJsonAsync(new
                    {
                        modulo = webView.ToString()
                    })
                    .ReceiveString();

                stopwatch.Stop();

                dicionario.Add("TempoOperacao", TratarTempoGastoServico(stopwatch.Elapsed));
                DependencyService.Get<IAnalyticsService>().SendEvent("TempObterTokenLoginWebAsync", dicionario);

                // Parsed as received into TokenWebviewResult, with no cleanup step.
                TokenWebviewResult response = JsonConvert.DeserializeObject<TokenWebviewResult>(resposta);

                return response;
            }
            catch (Exception ex)
            {
                return new TokenWebviewResult()
                {
                    Codigo = TratarLogarExcecao(ex)
                };
            }
        }
    }
}

/*
 * Answers the employer app's service interface from a scripted data set rather than a live
 * service. The constructor loads a DadosMock by trying a remote copy, then a locally saved file,
 * then an XML resource embedded in the assembly, and keeps it in a static field shared by every
 * instance. Each implemented method scans the data set's scenarios for one whose Nome equals a
 * fixed text and, for several methods, compares that scenario's input parameters with the call's
 * arguments. On a match it builds the result from the scenario's return parameters; otherwise it
 * reports NENHUMA_INFORMACAO_ENCONTRADA or ERRO_NEGOCIO with a fixed message. Every method first
 * waits about 100 ms, and the methods with no scenario then return null.
 */
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.DadosTrabalhador;
using ESocial.Web.Servicos.Entidades.Ferias;
using InformacoesTrabalhador = ESocial.Web.Servicos.Entidades.DadosTrabalhador.InformacoesTrabalhador;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialeEmpregador.Helpers;
using eSocialeEmpregador.Servicos;
using eSocialEmpregador.ArmazenamentoLocal;
using eSocialEmpregador.Constantes;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Utils;
using ManipulandoXML;
using Newtonsoft.Json;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace eSocialeEmpregador.MockServicos
{
    /// <summary>
    /// Scenario-driven implementation of IServicosEsocial. Return data comes either as a flat list
    /// of name/value parameters or as an ordered list of composite groups. In a composite list the
    /// position of a group decides its meaning, for example group 0 is a summary and each later
    /// group is one worker. Names are compared with string.CompareTo(...) == 0, which is a
    /// culture-sensitive comparison that is case-sensitive by default.
    /// </summary>
    public class ServicosEsocialMock : IServicosEsocial
    {
        /// <summary>
        /// Static, so every instance and every method reads the same data set, and each new
        /// instance reloads and replaces it. The service methods dereference it without a null
        /// check, so they need a successful load before they are called.
        /// </summary>
        static DadosMock dadosMock;

        /// <summary>
        /// Local store for the data set: AtualizarMock saves a remote copy through it, and
        /// CarregarXMLMock checks for a saved file and reads it back.
        /// </summary>
        protected ControleDadosMock _controleDadosMock;

        /// <summary>
        /// Used only to show an alert when loading from the local file or the embedded resource
        /// throws.
        /// </summary>
        protected readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// dadosSessao is used only here, to record the version of whichever data set was loaded.
        /// </summary>
        public ServicosEsocialMock(ControleDadosMock controleDadosMock, IPageDialogService pageDialogService, IDadosSessao dadosSessao)
        {
            _pageDialogService = pageDialogService;
            _controleDadosMock = controleDadosMock;
            // Must run before the version is saved below, because the version is read from the
            // field this call fills.
            AtualizarMock();
            // The version saved comes from whichever of AtualizarMock's three sources won; when
            // all of them failed there is no data set and no version.
            dadosSessao.SalvarVersaoXMLMock(dadosMock?.Versao);
        }

        /// <summary>
        /// Loading order: remote first. Only when the remote lookup returns null does it fall back
        /// to CarregarXMLMock, which tries the local file and then the embedded resource.
        /// </summary>
        private void AtualizarMock()
        {
            var consMockRemoto = new ConsumoDadosMockRemoto();
            // The "eSocial" key selects which remote data set is fetched. A null result is the
            // only signal used to fall back.
            dadosMock = consMockRemoto.BuscarDadosMock("eSocial");
            if (dadosMock != null)
            {
                // A fresh remote copy is saved locally, so a later start without the remote source
                // can still load it from the file. This call sits outside any try block here, so
                // an exception from it leaves the constructor.
                _controleDadosMock.GravarDadosMock(dadosMock);
            }
            else
            {
                CarregarXMLMock();
            }
        }

        /// <summary>
        /// Fills dadosMock from the saved file if one exists and yields a value, otherwise from the
        /// embedded XML resource. Any exception in either path is caught and shown as an alert, and
        /// dadosMock keeps whatever value it had at that moment, which may be null.
        /// </summary>
        private void CarregarXMLMock()
        {
            try
            {
                // Reading the file can itself return null. That case is handled by the next check
                // rather than here.
                if (_controleDadosMock.VerificaArquivoMockExiste())
                {
                    dadosMock = _controleDadosMock.RecuperaDadosMock();
                }

                // True when there is no file, or when the file was read but produced no data set.
                // In both cases the embedded resource is used instead.
                if (!_controleDadosMock.VerificaArquivoMockExiste() || dadosMock == null)
                {
                    // The resource is looked up in the assembly that contains this class.
                    var assembly = IntrospectionExtensions.GetTypeInfo(typeof(ServicosEsocialMock)).Assembly;
                    // The name must match the embedded resource's manifest name exactly, including
                    // its namespace prefix.
                    Stream stream = assembly.GetManifestResourceStream("eSocialEmpregador.DadosMockServicos.xml");
                    XmlSerializer serializer = new XmlSerializer(typeof(DadosMock));
                    using (stream)
                    {
                        // The using block disposes the resource stream once deserialization
                        // finishes. An XML shape that does not fit DadosMock throws here and ends
                        // in the catch below.
                        dadosMock = (DadosMock)serializer.Deserialize(stream);
                    }                    
                }
            }
            catch (Exception e)
            {
                // CarregarXMLMock is synchronous, so the awaitable alert is passed to
                // AsyncHelper.RunSync from inside the catch. The exception message is appended to
                // the alert text.
                AsyncHelper.RunSync(async () => await _pageDialogService.DisplayAlertAsync("ERRO", "Ocorreu erro ao carregar o MOCK" + e.Message, "OK"));
            }
        }

        /// <summary>
        /// Matches the arguments against each "Login" scenario and, on the first full match,
        /// returns the status, login flag, message and employer name from that scenario's flat
        /// return list. This method makes no connection check.
        /// </summary>
        public async Task<AutenticarResult> LoginAsync(string ni, string senha, string codigoAcesso)
        {
            // Runs before any work, so every call completes only after roughly 100 ms.
            await Task.Delay(100);

            var encontrouCenario = false;

            // Built with the caller's ni. It is returned as is when a scenario matches, with only
            // the fields present in the scenario's return list overwritten.
            AutenticarResult retorno = new AutenticarResult(ni);

            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("Login") == 0)
                {
                    // Reset for each Login scenario, so an input key missing from a scenario
                    // matches only an empty-string argument.
                    string niUsuarioMock = string.Empty, senhaMock = string.Empty, codigoAcessoMock = string.Empty;

                    foreach (var param in ser.EntradaServicoMock.ArrayOfParametroMock)
                    {
                        if (param.NomeParametro.CompareTo("NiUsuario") == 0)
                        {
                            niUsuarioMock = param.ValorParametro;
                        }
                        if (param.NomeParametro.CompareTo("Senha") == 0)
                        {
                            senhaMock = param.ValorParametro;
                        }
                        if (param.NomeParametro.CompareTo("CodigoAcesso") == 0)
                        {
                            codigoAcessoMock = param.ValorParametro;
                        }
                    }

                    // All three values must be equal as ordinal strings via ==. For example, ni
                    // "A", senha "B" and codigo "C" match only a scenario whose NiUsuario, Senha
                    // and CodigoAcesso parameters hold exactly "A", "B" and "C".
                    if (ni == niUsuarioMock
                        && senha == senhaMock
                        && codigoAcesso == codigoAcessoMock)
                    {
                        encontrouCenario = true;

                        // Only the flat ArrayOfParametroMock is read here; composite groups in the
                        // scenario are ignored.
                        foreach (var param in ser.RetornoServicoMock.ArrayOfParametroMock)
                        {
                            if (param.NomeParametro.CompareTo("Codigo") == 0)
                            {
                                // int.Parse throws on a value that is not an integer, and nothing
                                // here catches it, so the returned task faults.
                                retorno.Codigo = int.Parse(param.ValorParametro);
                            }
                            if (param.NomeParametro.CompareTo("Logado") == 0)
                            {
                                retorno.Logado = int.Parse(param.ValorParametro);
                            }
                            if (param.NomeParametro.CompareTo("Mensagem") == 0)
                            {
                                retorno.Mensagem = param.ValorParametro;
                            }
                            if (param.NomeParametro.CompareTo("NomeEmpregador") == 0)
                            {
                                retorno.Empregador.Nome = param.ValorParametro;
                            }
                        }

                        // Returns at the first matching scenario, so an earlier scenario wins over
                        // a later one with the same inputs.
                        return retorno;
                    }
                }

                if (encontrouCenario)
                {
                    break;
                }
            }

            // Reached only when no Login scenario matched all three values. Unlike most methods
            // here, this case reports ERRO_NEGOCIO and sets Logado to 0.
            if (!encontrouCenario)
            {
                retorno.Codigo = StatusRetornoServico.ERRO_NEGOCIO;
                retorno.Logado = 0;
                retorno.Mensagem = "Erro geral no MOCK";

                return retorno;
            }

            return retorno;
        }

        /// <summary>
        /// Waits and completes; no scenario is read and no state changes.
        /// </summary>
        public async Task LogoutAsync()
        {
            await Task.Delay(100);
        }

        /// <summary>
        /// Returns the payroll from the first "FolhaPagamento" scenario, whatever the caller or its
        /// inputs. Composite group 0 gives the period summary, and each later group gives one
        /// worker.
        /// </summary>
        public async Task<FolhaPagamento> ObterFolhaAsync()
        {
            await Task.Delay(100);

            var encontrouCenario = false;

            var retorno = new FolhaPagamento();

            // With no connection the method fails at once, before reading the data set.
            if (!UtilConexao.ConexaoInternetAtiva())
            {
                return new FolhaPagamento
                {
                    Mensagem = "Erro geral no MOCK",
                    Codigo = StatusRetornoServico.ERRO_NEGOCIO
                };
            }

            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("FolhaPagamento") == 0)
                {
                    foreach (var param in ser.EntradaServicoMock.ArrayOfParametroMock)
                    {
                        if (param.NomeParametro.CompareTo("NiUsuario") == 0)
                        {
                        }
                    }

                    encontrouCenario = true;
                    // Group 0 must exist: a scenario with no composite groups throws when this
                    // index is read.
                    var arrayFolhaPagamento = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[0];
                    foreach (var parteParametro in arrayFolhaPagamento.ArrayOfParametroMock)
                    {
                        if (parteParametro.NomeParametro.CompareTo("SituacaoFolha") == 0)
                        {
                            // The integer is cast to the enum without a range check, so a number
                            // with no named member is kept as is.
                            retorno.FiltroCompetencias.SituacaoFolha = (EnumSituacaoFolha)(int.Parse(parteParametro.ValorParametro));

                        }
                        if (parteParametro.NomeParametro.CompareTo("Competencia") == 0)
                        {
                            retorno.FiltroCompetencias.Competencia = parteParametro.ValorParametro;

                        }
                        if (parteParametro.NomeParametro.CompareTo("ValorDAE") == 0)
                        {
                            // decimal.Parse follows the device's current culture, so the decimal
                            // separator in the scenario text must match it.
                            retorno.FiltroCompetencias.ValorDAE = decimal.Parse(parteParametro.ValorParametro);

                        }
                    }

                    List<TrabalhadorFolha> listaTrabalhadoresFolha = new List<TrabalhadorFolha>();


                    // Groups 1 through Count-1 become workers. For example, 4 groups yield 3
                    // workers, and a scenario with only group 0 yields an empty list.
                    for (int i = 1; i <= ser.RetornoServicoMock.ArrayOfParametroCompostoMock.Count() - 1; i++)
                    {
                        var arrayTrabalhador = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[i];
                        TrabalhadorFolha empregadoFolha = new TrabalhadorFolha();
                        foreach (ParametroMock parteParametro in arrayTrabalhador.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("NomeEmpregado") == 0)
                            {
                                empregadoFolha.Nome = (parteParametro.ValorParametro);

                            }
                            if (parteParametro.NomeParametro.CompareTo("SituacaoTrabalhador") == 0)
                            {
                                empregadoFolha.SituacaoTrabalhador = (EnumSituacaoTrabalhador)(int.Parse(parteParametro.ValorParametro));

                            }
                            if (parteParametro.NomeParametro.CompareTo("IdContrato") == 0)
                            {
                                empregadoFolha.IdContrato = (long.Parse(parteParametro.ValorParametro));

                            }
                            if (parteParametro.NomeParametro.CompareTo("ValorLiquido") == 0)
                            {
                                // A new RemuneracaoWeb is created per ValorLiquido parameter, so
                                // only the last such parameter in a group is kept.
                                var remuneracao = new RemuneracaoWeb();
                                remuneracao.ValorLiquido = decimal.Parse(parteParametro.ValorParametro);
                                empregadoFolha.RemuneracaoWeb = remuneracao;
                            }
                        }
                        listaTrabalhadoresFolha.Add(empregadoFolha);
                    }

                    // The list replaces whatever the summary's list held before, even when it is
                    // empty.
                    retorno.FiltroCompetencias.ListaTrabalhadorFolha = listaTrabalhadoresFolha;
                }

                // Only the first FolhaPagamento scenario is ever used, because the flag is set
                // unconditionally above and the loop stops here.
                if (encontrouCenario)
                {
                    retorno.Codigo = StatusRetornoServico.CHAMADA_OK;

                    break;
                }
            }

            // Reached only when the data set has no FolhaPagamento scenario.
            if (!encontrouCenario)
            {
                retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                retorno.Mensagem = "Erro geral no MOCK";

                return retorno;
            }

            return retorno;
        }

        /// <summary>
        /// Overload taking a period: waits and returns null, so callers must handle a null result.
        /// </summary>
        public async Task<FolhaPagamento> ObterFolhaAsync(string competencia)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Waits and returns null; no scenario backs this call.
        /// </summary>
        public async Task<RdocResult> ObterValoresPagosAsync(string competencia)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Waits and returns null; no scenario backs this call.
        /// </summary>
        public async Task<FechamentoFolhaResult> EncerrarFolhaAsync(string competencia)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Waits and returns null; no scenario backs this call.
        /// </summary>
        public async Task<ReciboFolhaResult> EmitirReciboAsync(string competencia, long idContrato)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Builds the income-report filter from the first "InformeRendimento" scenario. Input
        /// parameters supply the available years, and the flat return list is read as a stream of
        /// year and worker entries. This method makes no connection check.
        /// </summary>
        public async Task<FiltroInformeRendimentosResult> ObterFiltroInformeRendimentosAsync()
        {
            await Task.Delay(100);

            var encontrouCenario = false;
            var retorno = new FiltroInformeRendimentosResult();

            // The method returns inside the first matching scenario, so the break below is reached
            // only for scenarios with other names.
            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("InformeRendimento") == 0)
                {
                    var anoInformeMock = string.Empty;

                    foreach (var param in ser.EntradaServicoMock.ArrayOfParametroMock)
                    {
                        // One entry for each AnoInforme input parameter; other parameters add none.
                        if (param.NomeParametro.CompareTo("AnoInforme") == 0)
                        {
                            anoInformeMock = param.ValorParametro;
                            retorno.FiltroPesquisa.ListaAnoDisponivel.Add(anoInformeMock);
                        }
                    }

                    encontrouCenario = true;

                    // Placeholder worker: if a NomeEmpregado parameter comes before any
                    // CpfEmpregado, its name is set on this object and that object is added.
                    var trabalhador = new InformacoesTrabalhador();

                    // The group currently being filled. An AnoInforme entry closes it and opens a
                    // new one.
                    var trabalhadorAnoInformeRendimentos = new TrabalhadorAnoInformeRendimentos();
                    foreach (var param in ser.RetornoServicoMock.ArrayOfParametroMock)
                    {
                        // Each AnoInforme starts a new year group. For example, the stream
                        // AnoInforme X, CpfEmpregado, NomeEmpregado, AnoInforme Y, CpfEmpregado,
                        // NomeEmpregado yields two groups with one worker each.
                        if (param.NomeParametro.CompareTo("AnoInforme") == 0)
                        {

                            // Ano is 0 only before the first AnoInforme is applied, so the first
                            // year never flushes an empty group. A year value of "0" is not
                            // flushed either, and the next year overwrites the same group.
                            if (trabalhadorAnoInformeRendimentos.Ano != 0)
                            {
                                retorno.FiltroPesquisa.ListaTrabalhadorAno.Add(trabalhadorAnoInformeRendimentos);

                                trabalhadorAnoInformeRendimentos = new TrabalhadorAnoInformeRendimentos();
                            }

                            // int.Parse throws on non-numeric text, which faults the returned
                            // task.
                            trabalhadorAnoInformeRendimentos.Ano = int.Parse(param.ValorParametro);
                        }

                        if (param.NomeParametro.CompareTo("CpfEmpregado") == 0)
                        {
                            // Each CpfEmpregado starts a new worker, and its value is parsed as a
                            // long into IdContratoCVinculo.
                            trabalhador = new InformacoesTrabalhador();

                            trabalhador.IdContratoCVinculo = long.Parse(param.ValorParametro);
                        }
                        if (param.NomeParametro.CompareTo("NomeEmpregado") == 0)
                        {
                            trabalhador.Nome = param.ValorParametro;

                            // A worker is added to the group only when its NomeEmpregado arrives.
                            // A CpfEmpregado with no following name adds nothing, and two names
                            // after one CpfEmpregado add the same object twice, holding the second
                            // name.
                            trabalhadorAnoInformeRendimentos.ListaTrabalhadoresAtivos.Add(trabalhador);
                        }
                    }

                    // The last open group is always appended, even one with Ano 0 and no workers
                    // when the stream had no AnoInforme.
                    retorno.FiltroPesquisa.ListaTrabalhadorAno.Add(trabalhadorAnoInformeRendimentos);

                    retorno.Codigo = StatusRetornoServico.CHAMADA_OK;

                    return retorno;
                }

                if (encontrouCenario)
                {
                    break;
                }
            }

            if (!encontrouCenario)
            {
                retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                retorno.Mensagem = "Erro geral no MOCK)";

                return retorno;
            }

            return retorno;
        }

        /// <summary>
        /// Waits and returns null; no scenario backs this call.
        /// </summary>
        public async Task<ReciboFolhaResult> ObterInformeRendimentosAsync(string ano, long? IdTrabalhador)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Waits and returns null; no scenario backs this call.
        /// </summary>
        public async Task<FolhaPagamento> EditarRemuneracaoTrabalhadorAsync(RemuneracaoTrabalhador remuneracao)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Waits and returns null; no scenario backs this call.
        /// </summary>
        public async Task<ListarCompetenciaResult> ObterListaDeFolhasAsync()
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Overload taking a period: waits and returns null as well.
        /// </summary>
        public async Task<ListarCompetenciaResult> ObterListaDeFolhasAsync(string competencia)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an IServicosEsocial reference.
        /// It waits and returns null.
        /// </summary>
        async Task<AlterarSalarioResult> IServicosEsocial.ObterAlterarSalarioAsync(string idContrato)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Explicit interface implementation as well. It waits and returns null.
        /// </summary>
        async Task<AlterarSalarioResult> IServicosEsocial.AlterarSalarioAsync(ReajusteSalarioTrabalhador reajuste)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Waits and returns null; no scenario backs this call.
        /// </summary>
        public async Task<ReabrirFolhaResult> ReabrirFolhaAsync(string competencia)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Waits and returns null; no scenario backs this call.
        /// </summary>
        public async Task<ReciboFeriasResult> EmitirTermoRecisaoAsync(long idContrato)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Waits and returns null; no scenario backs this call.
        /// </summary>
        public async Task<ReciboFeriasResult> EmitirDAERecisorioAsync(long idContrato)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Combined login and payroll. It finds the first "LoginIntegrado" scenario whose three
        /// inputs equal the arguments. Group 0 then gives the login status, group 1 the period
        /// summary, and groups 2 onward one worker each.
        /// </summary>
        public async Task<LoginFolhaResult> LoginObterFolhaAsync(string ni, string senha, string codigoAcesso)
        {
            await Task.Delay(100);

            var encontrouCenario = false;
            // Built with the caller's ni and returned even when no scenario matches, with only the
            // failure code and message set on it.
            var retorno = new LoginFolhaResult(ni);

            if (!UtilConexao.ConexaoInternetAtiva())
            {
                return new LoginFolhaResult(ni)
                {
                    Mensagem = "Erro geral no MOCK",
                    Codigo = StatusRetornoServico.ERRO_NEGOCIO
                };
            }

            // Non-matching LoginIntegrado scenarios leave the result untouched, and the scan
            // continues to the next scenario.
            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("LoginIntegrado") == 0)
                {
                    // Reset for each scenario, so a scenario missing a key matches only an
                    // empty-string argument.
                    string niMock = string.Empty, senhaMock = string.Empty, codigoAcessoMock = string.Empty;

                    foreach (var param in ser.EntradaServicoMock.ArrayOfParametroMock)
                    {
                        if (param.NomeParametro.CompareTo("NiUsuario") == 0)
                        {
                            niMock = param.ValorParametro;
                        }
                        if (param.NomeParametro.CompareTo("Senha") == 0)
                        {
                            senhaMock = param.ValorParametro;
                        }
                        if (param.NomeParametro.CompareTo("CodigoAcesso") == 0)
                        {
                            codigoAcessoMock = param.ValorParametro;
                        }
                    }

                    // Uses ordinal string equality on all three values, like LoginAsync.
                    if (ni == niMock 
                        && senha == senhaMock 
                        && codigoAcesso == codigoAcessoMock)
                    {
                        encontrouCenario = true;
                        // Groups 0 and 1 must both exist in a matching scenario, or reading them
                        // throws.
                        var arrayRetornoServico = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[0];

                        foreach (var parteParametro in arrayRetornoServico.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("Codigo") == 0)
                            {
                                retorno.Codigo = int.Parse(parteParametro.ValorParametro);
                            }
                            if (parteParametro.NomeParametro.CompareTo("SubCodigo") == 0)
                            {
                                retorno.SubCodigo = int.Parse(parteParametro.ValorParametro);
                            }
                            if (parteParametro.NomeParametro.CompareTo("Logado") == 0)
                            {
                                retorno.Logado = int.Parse(parteParametro.ValorParametro);
                            }
                            if (parteParametro.NomeParametro.CompareTo("Mensagem") == 0)
                            {
                                retorno.Mensagem = parteParametro.ValorParametro;
                            }
                        }

                        // The period summary here sits in group 1, one position later than in
                        // ObterFolhaAsync, because group 0 holds the login status.
                        var arrayFolhaPagamento = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[1];
                        foreach (var parteParametro in arrayFolhaPagamento.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("SituacaoFolha") == 0)
                            {
                                retorno.FiltroCompetencias.SituacaoFolha = (EnumSituacaoFolha)(int.Parse(parteParametro.ValorParametro));

                            }
                            if (parteParametro.NomeParametro.CompareTo("Competencia") == 0)
                            {
                                retorno.FiltroCompetencias.Competencia = parteParametro.ValorParametro;

                            }
                            if (parteParametro.NomeParametro.CompareTo("ValorDAE") == 0)
                            {
                                retorno.FiltroCompetencias.ValorDAE = decimal.Parse(parteParametro.ValorParametro);

                            }
                        }

                        List<TrabalhadorFolha> listaTrabalhadoresFolha = new List<TrabalhadorFolha>();


                        // Workers start at group 2. For example, 5 groups yield 3 workers, and 2
                        // groups yield none.
                        for (int i = 2; i <= ser.RetornoServicoMock.ArrayOfParametroCompostoMock.Count() - 1; i++)
                        {
                            var arrayTrabalhador = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[i];
                            TrabalhadorFolha empregadoFolha = new TrabalhadorFolha();
                            foreach (ParametroMock parteParametro in arrayTrabalhador.ArrayOfParametroMock)
                            {
                                if (parteParametro.NomeParametro.CompareTo("NomeEmpregado") == 0)
                                {
                                    empregadoFolha.Nome = (parteParametro.ValorParametro);

                                }
                                if (parteParametro.NomeParametro.CompareTo("SituacaoTrabalhador") == 0)
                                {
                                    // Unlike ObterFolhaAsync, the SituacaoTrabalhador parameter is
                                    // cast to EnumSituacaoFolhaTrabalhador and stored in Situacao.
                                    empregadoFolha.Situacao = (EnumSituacaoFolhaTrabalhador)(int.Parse(parteParametro.ValorParametro));

                                }
                                if (parteParametro.NomeParametro.CompareTo("IdContrato") == 0)
                                {
                                    empregadoFolha.IdContrato = (long.Parse(parteParametro.ValorParametro));

                                }
                                if (parteParametro.NomeParametro.CompareTo("ValorLiquido") == 0)
                                {
                                    var remuneracao = new RemuneracaoWeb();
                                    remuneracao.ValorLiquido = decimal.Parse(parteParametro.ValorParametro);
                                    empregadoFolha.RemuneracaoWeb = remuneracao;
                                }
                            }
                            listaTrabalhadoresFolha.Add(empregadoFolha);
                        }

                        retorno.FiltroCompetencias.ListaTrabalhadorFolha = listaTrabalhadoresFolha;
                    }
                }

                // Set only after a full match, so the first matching scenario is the one returned.
                if (encontrouCenario)
                {
                    // A Codigo read from composite 0 stands; without one, a match reports 1.
                    if (retorno.Codigo == 0)
                        retorno.Codigo = StatusRetornoServico.CHAMADA_OK;

                    break;
                }
            }

            // No scenario matched all three values, or none is named LoginIntegrado.
            if (!encontrouCenario)
            {
                retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                retorno.Mensagem = "Erro geral no MOCK";

                return retorno;
            }

            return retorno;
        }

        /// <summary>
        /// Obtém informações de login via gov.br
        /// </summary>
        public async Task<LoginFolhaResult> LoginGovBrAsync(string code)
        {
            await Task.Delay(100);
            var encontrouCenario = false;
            // Start empty and are refilled from the scenario. The code argument itself is never
            // compared with them.
            string codeMock = "";
            string niMock = "";
            // This placeholder holds an empty ni. It is returned only when there is no LoginGovBr
            // scenario, and with no connection a new result, also built with an empty ni, is
            // returned instead.
            var retorno = new LoginFolhaResult(niMock);

            if (!UtilConexao.ConexaoInternetAtiva())
            {
                return new LoginFolhaResult(niMock)
                {
                    Mensagem = "Erro geral no MOCK",
                    Codigo = StatusRetornoServico.ERRO_NEGOCIO
                };
            }

            // The first "LoginGovBr" scenario is used for any code value, because the flag is set
            // without comparing inputs.
            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("LoginGovBr") == 0)
                {
                    foreach (var param in ser.EntradaServicoMock.ArrayOfParametroMock)
                    {
                        if (param.NomeParametro.CompareTo("Code") == 0)
                        {
                            codeMock = param.ValorParametro;
                        }
                        // This key is lower-case "niUsuario", unlike "NiUsuario" in the other
                        // login scenarios. The default culture-sensitive comparison distinguishes
                        // case, so the other spelling is not read here.
                        if (param.NomeParametro.CompareTo("niUsuario") == 0)
                        {
                            niMock = param.ValorParametro;
                        }
                    }

                    // Replaced so the returned ni is the scenario's niUsuario, not any value from
                    // the caller.
                    retorno = new LoginFolhaResult(niMock);

                    // The employer is built here and attached after group 0 is read. Its
                    // NumeroInscricao repeats the scenario's ni, and its Nome comes from the
                    // NomeEmpregador return parameter.
                    var empregador = new EmpregadorWeb();

                    empregador.NumeroInscricao = niMock;
                    encontrouCenario = true;
                    // Same layout as LoginObterFolhaAsync: group 0 holds status, group 1 the
                    // period summary, groups 2 onward the workers. Groups 0 and 1 must exist.
                    var arrayRetornoServico = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[0];

                    foreach (var parteParametro in arrayRetornoServico.ArrayOfParametroMock)
                    {
                        if (parteParametro.NomeParametro.CompareTo("Codigo") == 0)
                        {
                            retorno.Codigo = int.Parse(parteParametro.ValorParametro);
                        }
                        if (parteParametro.NomeParametro.CompareTo("SubCodigo") == 0)
                        {
                            retorno.SubCodigo = int.Parse(parteParametro.ValorParametro);
                        }
                        if (parteParametro.NomeParametro.CompareTo("Logado") == 0)
                        {
                            retorno.Logado = int.Parse(parteParametro.ValorParametro);
                        }
                        if (parteParametro.NomeParametro.CompareTo("Mensagem") == 0)
                        {
                            retorno.Mensagem = parteParametro.ValorParametro;
                        }
                        if (parteParametro.NomeParametro.CompareTo("NomeEmpregador") == 0)
                        {
                            empregador.Nome = parteParametro.ValorParametro;
                        }
                    }

                    retorno.Empregador = empregador;

                    var arrayFolhaPagamento = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[1];
                    foreach (var parteParametro in arrayFolhaPagamento.ArrayOfParametroMock)
                    {
                        if (parteParametro.NomeParametro.CompareTo("SituacaoFolha") == 0)
                        {
                            retorno.FiltroCompetencias.SituacaoFolha = (EnumSituacaoFolha)(int.Parse(parteParametro.ValorParametro));

                        }
                        if (parteParametro.NomeParametro.CompareTo("Competencia") == 0)
                        {
                            retorno.FiltroCompetencias.Competencia = parteParametro.ValorParametro;

                        }
                        if (parteParametro.NomeParametro.CompareTo("ValorDAE") == 0)
                        {
                            retorno.FiltroCompetencias.ValorDAE = decimal.Parse(parteParametro.ValorParametro);

                        }
                    }

                    List<TrabalhadorFolha> listaTrabalhadoresFolha = new List<TrabalhadorFolha>();


                    // Workers start at group 2, so a scenario with two groups returns an empty
                    // worker list.
                    for (int i = 2; i <= ser.RetornoServicoMock.ArrayOfParametroCompostoMock.Count() - 1; i++)
                    {
                        var arrayTrabalhador = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[i];
                        TrabalhadorFolha empregadoFolha = new TrabalhadorFolha();
                        foreach (ParametroMock parteParametro in arrayTrabalhador.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("NomeEmpregado") == 0)
                            {
                                empregadoFolha.Nome = (parteParametro.ValorParametro);

                            }
                            if (parteParametro.NomeParametro.CompareTo("SituacaoTrabalhador") == 0)
                            {
                                // Here the worker status goes to SituacaoTrabalhador as
                                // EnumSituacaoTrabalhador, as in ObterFolhaAsync rather than
                                // LoginObterFolhaAsync.
                                empregadoFolha.SituacaoTrabalhador = (EnumSituacaoTrabalhador)(int.Parse(parteParametro.ValorParametro));

                            }
                            if (parteParametro.NomeParametro.CompareTo("IdContrato") == 0)
                            {
                                empregadoFolha.IdContrato = (long.Parse(parteParametro.ValorParametro));

                            }
                            if (parteParametro.NomeParametro.CompareTo("ValorLiquido") == 0)
                            {
                                var remuneracao = new RemuneracaoWeb();
                                remuneracao.ValorLiquido = decimal.Parse(parteParametro.ValorParametro);
                                empregadoFolha.RemuneracaoWeb = remuneracao;
                            }
                        }
                        listaTrabalhadoresFolha.Add(empregadoFolha);
                    }

                    retorno.FiltroCompetencias.ListaTrabalhadorFolha = listaTrabalhadoresFolha;
                }

                if (encontrouCenario)
                {
                    // A Codigo read from composite 0 stands; without one, a match reports 1.
                    if (retorno.Codigo == 0)
                        retorno.Codigo = StatusRetornoServico.CHAMADA_OK;

                    break;
                }
            }

            if (!encontrouCenario)
            {
                retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                retorno.Mensagem = "Erro geral no MOCK";

                return retorno;
            }

            return retorno;
        }

        /// <summary>
        /// Returns the workers of the first "ListaTrabalhadores" scenario, one per composite group
        /// starting at group 0. Inputs are not compared.
        /// </summary>
        public async Task<ListarTrabalhadorResult> ObterListaTrabalhadoresAsync()
        {
            await Task.Delay(100);

            var encontrouCenario = false;
            var retorno = new ListarTrabalhadorResult();

            if (!UtilConexao.ConexaoInternetAtiva())
            {
                return new ListarTrabalhadorResult
                {
                    Mensagem = "Erro geral no MOCK",
                    Codigo = StatusRetornoServico.ERRO_NEGOCIO
                };
            }

            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("ListaTrabalhadores") == 0)
                {
                    encontrouCenario = true;

                    var listaTrabalhadores = new List<TrabalhadorResult>();

                    // Every group is a worker here, with no summary group. A scenario with no
                    // groups gives an empty list and still reports CHAMADA_OK.
                    for (int i = 0; i < ser.RetornoServicoMock.ArrayOfParametroCompostoMock.Count(); i++)
                    {
                        var arrayTrabalhadores = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[i];
                        var trabalhador = new TrabalhadorResult();

                        foreach (var parteParametro in arrayTrabalhadores.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("IdContrato") == 0)
                            {
                                // IdContrato stays a string in this result, unlike the long parsed
                                // for payroll workers.
                                trabalhador.IdContrato = parteParametro.ValorParametro;
                            }
                            if (parteParametro.NomeParametro.CompareTo("NomeTrabalhador") == 0)
                            {
                                trabalhador.Nome = parteParametro.ValorParametro;
                            }
                        }
                        listaTrabalhadores.Add(trabalhador);
                    }

                    retorno.ListaTrabalhador = listaTrabalhadores;
                }

                if (encontrouCenario)
                {
                    retorno.Codigo = StatusRetornoServico.CHAMADA_OK;

                    break;
                }
            }

            if (!encontrouCenario)
            {
                retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                retorno.Mensagem = "Erro geral no MOCK";

                return retorno;
            }

            return retorno;
        }

        /// <summary>
        /// Finds the first "PeriodoAquisitivoFerias" scenario whose idContrato input equals the
        /// argument. Group 0 fills the accrual-period fields, and each later group becomes one
        /// vacation period.
        /// </summary>
        public async Task<InformacoesPeriodoAquisitivoResult> ObterPeriodoAquisitivoFeriasAsync(string idContrato)
        {
            await Task.Delay(100);

            var encontrouCenario = false;
            var retorno = new InformacoesPeriodoAquisitivoResult();
            // Declared outside the loop and not reset per scenario. A scenario without an
            // idContrato parameter is compared using the value left by an earlier scenario, or
            // "-1" if there was none.
            string idContratoMock = "-1";

            if (!UtilConexao.ConexaoInternetAtiva())
            {
                return new InformacoesPeriodoAquisitivoResult
                {
                    Mensagem = "Erro geral no MOCK",
                    Codigo = StatusRetornoServico.ERRO_NEGOCIO
                };
            }

            // Scenarios whose idContrato differs are skipped, and the scan continues.
            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("PeriodoAquisitivoFerias") == 0)
                {
                    foreach (var param in ser.EntradaServicoMock.ArrayOfParametroMock)
                    {
                        if (param.NomeParametro.CompareTo("idContrato") == 0)
                        {
                            idContratoMock = param.ValorParametro;
                        }
                    }

                    // Ordinal string equality, so "007" and "7" do not match.
                    if (idContrato == idContratoMock)
                    {
                        encontrouCenario = true;

                        var arrayPeriodoAquisitivo = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[0];

                        foreach (var parteParametro in arrayPeriodoAquisitivo.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("InicioPeriodoAquisitivo") == 0)
                            {
                                // DateTime.Parse follows the device's current culture, so the
                                // scenario's date text must be in a format that culture accepts;
                                // other text throws.
                                retorno.InicioPeriodoAquisitivo = DateTime.Parse(parteParametro.ValorParametro);
                            }
                            if (parteParametro.NomeParametro.CompareTo("FimPeriodoAquisitivo") == 0)
                            {
                                retorno.FimPeriodoAquisitivo = DateTime.Parse(parteParametro.ValorParametro);
                            }
                            if (parteParametro.NomeParametro.CompareTo("QuantidadeDiasRestantes") == 0)
                            {
                                retorno.QuantidadeDiasRestantes = int.Parse(parteParametro.ValorParametro);
                            }

                            if (parteParametro.NomeParametro.CompareTo("QuantidadeDiasDisponiveisVenda") == 0)
                            {
                                retorno.QuantidadeDiasDisponiveisVenda = int.Parse(parteParametro.ValorParametro);
                            }
                            if (parteParametro.NomeParametro.CompareTo("DataTerminoUltimoPeriodoUsufruido") == 0)
                            {
                                retorno.DataTerminoUltimoPeriodoUsufruido = DateTime.Parse(parteParametro.ValorParametro);
                            }
                        }

                        List<PeriodoFeriasResult> listaPeriodoFerias = new List<PeriodoFeriasResult>();


                        // Groups 1 through Count-1 become vacation periods. For example, 3 groups
                        // yield 2 periods.
                        for (int i = 1; i <= ser.RetornoServicoMock.ArrayOfParametroCompostoMock.Count() - 1; i++)
                        {
                            var arrayPeriodoFerias = ser.RetornoServicoMock.ArrayOfParametroCompostoMock[i];
                            PeriodoFeriasResult periodoFerias = new PeriodoFeriasResult();
                            foreach (ParametroMock parteParametro in arrayPeriodoFerias.ArrayOfParametroMock)
                            {
                                if (parteParametro.NomeParametro.CompareTo("InicioPeriodoFerias") == 0)
                                {
                                    periodoFerias.DataInicio = (DateTime.Parse(parteParametro.ValorParametro));

                                }
                                if (parteParametro.NomeParametro.CompareTo("FimPeriodoFerias") == 0)
                                {
                                    periodoFerias.DataFim = (DateTime.Parse(parteParametro.ValorParametro));

                                }
                                if (parteParametro.NomeParametro.CompareTo("DiasVendidos") == 0)
                                {
                                    periodoFerias.DiasVendidos = int.Parse(parteParametro.ValorParametro);

                                }
                                if (parteParametro.NomeParametro.CompareTo("ValorVenda") == 0)
                                {
                                    // The ValorVenda parameter is stored in ValorDaVenda, parsed
                                    // with the current culture's decimal format.
                                    periodoFerias.ValorDaVenda = decimal.Parse(parteParametro.ValorParametro);

                                }
                                if (parteParametro.NomeParametro.CompareTo("DataLimitePgtoAntecipacao") == 0)
                                {
                                    periodoFerias.DataLimitePagtoAntecipacao = DateTime.Parse(parteParametro.ValorParametro);
                                }
                                if (parteParametro.NomeParametro.CompareTo("Tipo") == 0)
                                {
                                    periodoFerias.Tipo = int.Parse(parteParametro.ValorParametro);
                                }
                            }
                            listaPeriodoFerias.Add(periodoFerias);
                        }

                        retorno.PeriodosFerias = listaPeriodoFerias;
                    }
                }

                // The first match ends the scan with CHAMADA_OK.
                if (encontrouCenario)
                {
                    retorno.Codigo = StatusRetornoServico.CHAMADA_OK;
                    break;
                }
            }

            if (!encontrouCenario)
            {
                retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                retorno.Mensagem = "Erro geral no MOCK";

                return retorno;
            }

            return retorno;
        }

        /// <summary>
        /// Succeeds only if a "ProgramarFerias" scenario lists all six inputs with values equal to
        /// the arguments. The scan does not stop at a match, and the result carries only a status
        /// and a message.
        /// </summary>
        public async Task<ModelResult> ProgramarFeriasAsync(long idPeriodoAquisitivo, string idContrato, DateTime dataInicio, DateTime dataPagamento, int quantidadeDias, bool vendeuFerias)
        {
            await Task.Delay(100);

            var encontrouCenario = false;
            var retorno = new ModelResult();
            // These expected values are declared outside the loop, so a scenario lacking a key is
            // compared with the value left by an earlier scenario or with these defaults.
            long idPeriodoAquisitivoMock = 0;
            string idContratoMock = "";
            // Both date defaults are captured at entry. A scenario without the matching date key
            // therefore matches only an argument equal to that captured instant.
            DateTime dataInicioMock = DateTime.Now;
            DateTime dataPagamentoMock = DateTime.Now;
            int quantidadeDiasMock = 0;
            bool vendeuFeriasMock = false;

            if (!UtilConexao.ConexaoInternetAtiva())
            {
                return new ModelResult
                {
                    Mensagem = "Erro geral no MOCK",
                    Codigo = StatusRetornoServico.ERRO_NEGOCIO
                };
            }

            // No break: every scenario is visited, and a later matching scenario repeats the same
            // assignments.
            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("ProgramarFerias") == 0)
                {
                    foreach (var param in ser.EntradaServicoMock.ArrayOfParametroMock)
                    {
                        if (param.NomeParametro.CompareTo("IdPeriodoAquisitivo") == 0)
                        {
                            idPeriodoAquisitivoMock = long.Parse(param.ValorParametro);
                        }
                        if (param.NomeParametro.CompareTo("idContrato") == 0)
                        {
                            idContratoMock = param.ValorParametro;
                        }
                        if (param.NomeParametro.CompareTo("dataInicio") == 0)
                        {
                            dataInicioMock = DateTime.Parse(param.ValorParametro);
                        }
                        if (param.NomeParametro.CompareTo("dataPagamento") == 0)
                        {
                            dataPagamentoMock = DateTime.Parse(param.ValorParametro);
                        }
                        if (param.NomeParametro.CompareTo("quantidadeDias") == 0)
                        {
                            quantidadeDiasMock = int.Parse(param.ValorParametro);
                        }
                        if (param.NomeParametro.CompareTo("vendeuFerias") == 0)
                        {
                            vendeuFeriasMock = bool.Parse(param.ValorParametro);
                        }
                    }

                    // The comparison calls idContrato.CompareTo, so a null idContrato throws
                    // NullReferenceException. The DateTime comparisons require exact equality down
                    // to the tick.
                    if (idPeriodoAquisitivo == idPeriodoAquisitivoMock &&
                        idContrato.CompareTo(idContratoMock) == 0 &&
                        dataInicio == dataInicioMock &&
                        dataPagamento == dataPagamentoMock &&
                        quantidadeDias == quantidadeDiasMock &&
                        vendeuFerias == vendeuFeriasMock)
                    {
                        encontrouCenario = true;

                        // Only a Codigo parameter is read from the flat return list.
                        foreach (var parteParametro in ser.RetornoServicoMock.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("Codigo") == 0)
                            {
                                retorno.Codigo = int.Parse(parteParametro.ValorParametro);
                            }
                        }

                        // On a match the reported code is CHAMADA_OK with an empty message,
                        // whatever Codigo the scenario listed.
                        retorno.Codigo = StatusRetornoServico.CHAMADA_OK;
                        retorno.Mensagem = "";
                    }
                }

                // Runs after every scenario of any name until the first match. Once the flag is
                // true, later non-matching scenarios leave the success result alone.
                if (!encontrouCenario)
                {
                    retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                    retorno.Mensagem = "Erro geral no MOCK";
                }
            }

            // With an empty scenario list, neither branch runs and the ModelResult is returned as
            // constructed.
            return retorno;
        }

        /// <summary>
        /// Finds a "EmitirReciboAdiantamentoFerias" scenario whose idFerias input equals the
        /// argument, and returns its ReciboFerias bytes. Scanning and status rules are the same as
        /// in ProgramarFeriasAsync.
        /// </summary>
        public async Task<ReciboFeriasResult> EmitirReciboAdiantamentoFeriasAsync(long idFerias)
        {
            await Task.Delay(100);

            var encontrouCenario = false;
            var retorno = new ReciboFeriasResult();
            // Not reset per scenario, so a scenario without idFerias is compared with the previous
            // scenario's value, or with -1 at first. long.Parse throws on non-numeric text.
            long idFeriasMock = -1;

            if (!UtilConexao.ConexaoInternetAtiva())
            {
                return new ReciboFeriasResult
                {
                    Mensagem = "Erro geral no MOCK",
                    Codigo = StatusRetornoServico.ERRO_NEGOCIO
                };
            }

            // Every scenario is visited. There is no break after a match.
            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("EmitirReciboAdiantamentoFerias") == 0)
                {
                    foreach (var param in ser.EntradaServicoMock.ArrayOfParametroMock)
                    {
                        if (param.NomeParametro.CompareTo("idFerias") == 0)
                        {
                            idFeriasMock = long.Parse(param.ValorParametro);
                        }
                    }

                    if (idFerias == idFeriasMock)
                    {
                        encontrouCenario = true;

                        foreach (var parteParametro in ser.RetornoServicoMock.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("Codigo") == 0)
                            {
                                retorno.Codigo = int.Parse(parteParametro.ValorParametro);
                            }
                            if (parteParametro.NomeParametro.CompareTo("ReciboFerias") == 0)
                            {
                                // The parameter text is decoded from Base64. Text that is not
                                // valid Base64 throws FormatException, which faults the task.
                                retorno.ReciboFerias = Convert.FromBase64String(parteParametro.ValorParametro);
                            }
                        }
                        // A match always reports CHAMADA_OK with "Sucesso!", whatever Codigo the
                        // scenario listed.
                        retorno.Codigo = StatusRetornoServico.CHAMADA_OK;
                        retorno.Mensagem = "Sucesso!";
                    }
                }

                // Until a match, each visited scenario resets the result to not-found. After a
                // match the flag keeps it as success.
                if (!encontrouCenario)
                {
                    retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                    retorno.Mensagem = "Erro geral no MOCK";
                }
            }

            return retorno;
        }

        /// <summary>
        /// Same matching and status rules as EmitirReciboAdiantamentoFeriasAsync, but on an
        /// "ExcluirFerias" scenario, and it returns only a status.
        /// </summary>
        public async Task<ModelResult> ExcluirFeriasAsync(long idFerias)
        {
            await Task.Delay(100);

            var encontrouCenario = false;
            var retorno = new ModelResult();
            // Carried across scenarios like the other idFerias value, starting at -1.
            long idFeriasMock = -1;

            if (!UtilConexao.ConexaoInternetAtiva())
            {
                return new ModelResult
                {
                    Mensagem = "Erro geral no MOCK",
                    Codigo = StatusRetornoServico.ERRO_NEGOCIO
                };
            }

            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("ExcluirFerias") == 0)
                {
                    foreach (var param in ser.EntradaServicoMock.ArrayOfParametroMock)
                    {
                        if (param.NomeParametro.CompareTo("idFerias") == 0)
                        {
                            idFeriasMock = long.Parse(param.ValorParametro);
                        }
                    }

                    // Equality on the parsed long, so "07" in a scenario matches an argument of 7.
                    if (idFerias == idFeriasMock)
                    {
                        encontrouCenario = true;

                        foreach (var parteParametro in ser.RetornoServicoMock.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("Codigo") == 0)
                            {
                                retorno.Codigo = int.Parse(parteParametro.ValorParametro);
                            }
                        }
                        // A match reports CHAMADA_OK with an empty message, whatever Codigo was
                        // read above.
                        retorno.Codigo = StatusRetornoServico.CHAMADA_OK;
                        retorno.Mensagem = "";
                    }
                }

                // Sets not-found only while no scenario has matched.
                if (!encontrouCenario)
                {
                    retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                    retorno.Mensagem = "Erro geral no MOCK";
                }
            }

            return retorno;
        }

        /// <summary>
        /// Waits and returns null; the token is not stored.
        /// </summary>
        public async Task<ModelResult> RegistrarTokenPushAsync(string tokenPushFCM)
        {
            await Task.Delay(100);
            return null;
        }

        /// <summary>
        /// Only the first "ObterUrlWebView" scenario is consulted. Its return parameter named
        /// ADMISSAO holds the enum member name that is accepted, and its url parameter holds the
        /// URL returned. This method makes no connection check.
        /// </summary>
        public async Task<TokenWebviewResult> ObterUrlWebAsync(Enums.EnumWebView webView)
        {
            await Task.Delay(100);
            var encontrouCenario = false;
            var retorno = new TokenWebviewResult();
            var tipoWebViewMOCK = "";

            foreach (var ser in dadosMock.ArrayOfCenarioServicoMock)
            {
                if (ser.Nome.CompareTo("ObterUrlWebView") == 0)
                {
                    encontrouCenario = true;

                    // If no ADMISSAO parameter is present, the expected name stays empty and no
                    // enum value can match.
                    foreach (var param in ser.RetornoServicoMock.ArrayOfParametroMock)
                    {
                        if (param.NomeParametro.CompareTo("ADMISSAO") == 0)
                        {
                            tipoWebViewMOCK = param.ValorParametro;
                        }
                    }

                    // The enum value is compared by its name with the scenario's text.
                    if (webView.ToString().Equals(tipoWebViewMOCK))
                    {
                        foreach (var parteParametro in ser.RetornoServicoMock.ArrayOfParametroMock)
                        {
                            if (parteParametro.NomeParametro.CompareTo("url") == 0)
                            {
                                retorno.UrlLoginTokenWebview = parteParametro.ValorParametro;
                            }
                        }

                        // The URL is set only if a url parameter exists; otherwise CHAMADA_OK is
                        // still reported with no URL.
                        retorno.Codigo = StatusRetornoServico.CHAMADA_OK;
                        retorno.Mensagem = "";
                    }
                    else
                    {
                        // The scenario exists but names another view, so this not-found case
                        // carries its own message.
                        retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                        retorno.Mensagem = "Cenário não localizado no mock";
                    }

                    // Returns inside the first ObterUrlWebView scenario on either branch, so later
                    // scenarios with this name are never read.
                    return retorno;
                }

                if (encontrouCenario)
                {
                    break;
                }
            }

            // Reached only when the data set has no ObterUrlWebView scenario.
            if (!encontrouCenario)
            {
                retorno.Codigo = StatusRetornoServico.NENHUMA_INFORMACAO_ENCONTRADA;
                retorno.Mensagem = "Erro geral no MOCK";
            }

            return retorno;
        }

        /// <summary>
        /// Waits and returns null; the token is not read.
        /// </summary>
        public async Task<LoginFolhaResult> LoginGovBrDeepLinkAsync(string token)
        {
            await Task.Delay(100);
            return null;
        }
    }
}

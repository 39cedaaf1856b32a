/*
 * Contract for the app's remote service calls, all asynchronous. It covers login by credentials,
 * gov.br code or deep-link token; payroll load, edit, close and reopen by competencia string;
 * salary adjustment; vacation scheduling, removal and receipts; document emission; push token
 * registration; and web URL lookup.
 */
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Ferias;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialeEmpregador.Enums;
using eSocialEmpregador.Entidades;
using System;
using System.Threading.Tasks;

namespace eSocialeEmpregador.Servicos
{
    public interface IServicosEsocial
    {
        Task<AutenticarResult> LoginAsync(string ni, string senha, string codigoAcesso);
        /// <summary>
        /// Both credential logins take ni, password and access code; LoginObterFolhaAsync returns
        /// LoginFolhaResult, the same type as the two gov.br routes.
        /// </summary>
        Task<LoginFolhaResult> LoginObterFolhaAsync(string ni, string senha, string codigoAcesso);
        Task<LoginFolhaResult> LoginGovBrAsync(string code);
        Task<LoginFolhaResult> LoginGovBrDeepLinkAsync(string token);
        Task LogoutAsync();  
        Task<FolhaPagamento> ObterFolhaAsync();
        /// <summary>
        /// The overload without a competencia leaves the choice of period to the implementation.
        /// </summary>
        Task<FolhaPagamento> ObterFolhaAsync(string competencia);
        Task<RdocResult> ObterValoresPagosAsync(string competencia);
        Task<FechamentoFolhaResult> EncerrarFolhaAsync(string competencia);
        Task<ReciboFolhaResult> EmitirReciboAsync(string competencia, long idContrato);
        Task<FiltroInformeRendimentosResult> ObterFiltroInformeRendimentosAsync();
        /// <summary>
        /// IdTrabalhador is nullable, so the call can be made without a worker id.
        /// </summary>
        Task<ReciboFolhaResult> ObterInformeRendimentosAsync(string ano, long? IdTrabalhador);        
        Task<FolhaPagamento> EditarRemuneracaoTrabalhadorAsync(RemuneracaoTrabalhador remuneracao);
        Task<ListarCompetenciaResult> ObterListaDeFolhasAsync();
        Task<ListarCompetenciaResult> ObterListaDeFolhasAsync(string competencia);
        /// <summary>
        /// Contract ids are strings here and in the vacation calls, but long in EmitirReciboAsync
        /// and the termination calls.
        /// </summary>
        Task<AlterarSalarioResult> ObterAlterarSalarioAsync(string idContrato);
        Task<AlterarSalarioResult> AlterarSalarioAsync(ReajusteSalarioTrabalhador reajuste);
        Task<ReabrirFolhaResult> ReabrirFolhaAsync(string competencia);
        Task<ListarTrabalhadorResult> ObterListaTrabalhadoresAsync();
        Task<InformacoesPeriodoAquisitivoResult> ObterPeriodoAquisitivoFeriasAsync(string idContrato);
        /// <summary>
        /// Schedules vacation for one acquisition period, with start and payment dates, number of
        /// days, and whether days were sold.
        /// </summary>
        Task<ModelResult> ProgramarFeriasAsync(long idPeriodoAquisitivo, string idContrato, DateTime dataInicio, DateTime dataPagamento, int quantidadeDias, bool vendeuFerias);
        Task<ReciboFeriasResult> EmitirReciboAdiantamentoFeriasAsync(long idFerias);
        Task<ModelResult> ExcluirFeriasAsync(long idFerias);
        /// <summary>
        /// The termination term and the DAE both return ReciboFeriasResult, the same type as the
        /// vacation receipt.
        /// </summary>
        Task<ReciboFeriasResult> EmitirTermoRecisaoAsync(long idContrato);
        Task<ReciboFeriasResult> EmitirDAERecisorioAsync(long idContrato);
        Task<ModelResult> RegistrarTokenPushAsync(string tokenPushFCM);
        Task<TokenWebviewResult> ObterUrlWebAsync(EnumWebView webView);
    }
}

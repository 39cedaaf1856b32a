/*
 * Opens the current payroll and chooses its screen by the payroll's month. On arrival it fetches
 * the current payroll, stores it in the session and then navigates with an absolute Prism URI. A
 * December competence goes to TelaSelecionarFolhaDezembro, and any other month goes to
 * TelaFolhaPagamento. Errors show an alert and are logged to analytics.
 */
using System;
using System.Reflection;
using eSocialEmpregador.Command;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using eSocialEmpregador.Utils;
using eSocialeEmpregador.Servicos;
using ESocial.Web.Servicos.Entidades;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    public class TelaFolhaInicialViewModel : ESocialBaseViewModel,
        INavigatedAware,
        IBackButtonAware
    {
        public TelaFolhaInicialViewModel(INavigationService navigationService,
                                          IPageDialogService pageDialogService,
                                          IDadosSessao dadosSessao,
                                          IDadosSettings dadosSettings,
                                          ITelemetria telemetria,
                                          IServicosEsocial servicosEsocial)
                    : base(navigationService,
                          pageDialogService,
                          dadosSettings,
                          telemetria,
                          dadosSessao,
                          servicosEsocial)
        {
            Title = "Folha de Pagamento";
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                // Called without a competence argument, unlike the per-month call in
                // TelaFolhaMesesAnterioresViewModel.
                var folhaPagamento = await _servicosEsocial.ObterFolhaAsync();
                // The reset sits after the try/catch and not in a finally, so an early return
                // clears IsBusy itself.
                if (!await RetornoServicoOK(folhaPagamento, nameof(OnNavigatedTo)))
                {
                    IsBusy = false;
                    return;
                }

                // The payroll is saved before either navigation starts, so it is already in the
                // session when the target page opens.
                _dadosSessao.SalvarFolhaCorrente(folhaPagamento);

                // Only the month is compared: a competence in month 12 goes to the December
                // selection page, and month 11 or any other month goes to the general payroll
                // page. A null FiltroCompetencias would throw into the catch.
                if (folhaPagamento != null && folhaPagamento.FiltroCompetencias.DataCompetencia.Month == 12)
                {
                    await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaSelecionarFolhaDezembro");
                }
                else
                {
                    await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaFolhaPagamento");
                }
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Não foi possível efetuar login no momento, tente novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro($"Erro em OnNavigatedTo Tela Folha Inicial");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }

            // Runs after a navigation or after the catch alert, so the busy flag clears either
            // way.
            IsBusy = false;
        }

        public bool OnBackButtonPressed()
        {
            return false;
        }
    }
}

/*
 * Decides where the holidays entry point leads, based on how many workers the service returns. On
 * arrival it fetches the worker list. With exactly one worker it starts holiday scheduling for
 * that worker and opens the schedule list. Otherwise it opens the worker selection list. Failures
 * show an alert and are logged to analytics, and IsBusy covers the whole sequence.
 */
using System;
using System.Linq;
using System.Reflection;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Telemetria;
using eSocialeEmpregador.Servicos;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    public class TelaFeriasInicialViewModel : ESocialBaseViewModel,
        INavigatedAware,
        IBackButtonAware
    {
        public TelaFeriasInicialViewModel(INavigationService navigationService,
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
            Title = "Férias";
        }

        /// <summary>
        /// Being async void, this cannot be awaited by whoever calls it, so every failure has to be
        /// caught here; the try/catch covers the service call, the count check and both
        /// navigations.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                ListarTrabalhadorResult trabalhadorResult = await _servicosEsocial.ObterListaTrabalhadoresAsync();
                // When the service result is not OK this returns early, clearing IsBusy first.
                if (!await RetornoServicoOK(trabalhadorResult, nameof(OnNavigatedTo)))
                {
                    IsBusy = false;
                    return;
                }

                // Only a count of exactly one skips the selection list; zero workers and two or
                // more workers both go to TelaListaTrabalhadoresFerias. A null ListaTrabalhador
                // would throw here and end in the catch alert.
                if (trabalhadorResult.ListaTrabalhador.Count == 1)
                {
                    var trabalhador = trabalhadorResult.ListaTrabalhador.First();
                    // The triple-slash URI is an absolute Prism navigation, so the menu, the
                    // navigation page and the target page are rebuilt as a new stack instead of
                    // pushed onto the current one.
                    await ProgramarFeriasCommandAsync(trabalhador, "eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaListaProgramacoesFerias");
                }
                else
                {
                    await _navigationService.NavigateAsync("eSocialEmpregador:///MenuPage/ESocialNavigationPage/TelaListaTrabalhadoresFerias");
                }
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("eSocial Doméstico", "Ocorreu um erro ao tentar programar as férias do empregado, favor tentar novamente mais tarde.", "OK");
                DependencyService.Get<IAnalyticsService>().LogErro($"Erro em OnNavigatedTo Tela Ferias Inicial");
                DependencyService.Get<IAnalyticsService>().LogException(ex);
            }

            // Reached after a successful navigation and after the catch, so the busy flag clears
            // in both cases; only the not-OK path above clears it itself.
            IsBusy = false;
        }

        /// <summary>
        /// Returns false on every press and does nothing else.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            return false;
        }
    }
}

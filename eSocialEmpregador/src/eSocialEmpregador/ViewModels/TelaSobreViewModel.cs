/*
 * Fills the About screen's read-only labels once, in the constructor. The app version and last
 * build date come from the platform IInformacaoApp service, the platform and OS version from
 * Xamarin.Essentials DeviceInfo, and the mock XML version from the session.
 */
using Prism.Navigation;
using Prism.Services;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.DadosLocais;
using Xamarin.Forms;
using eSocialEmpregador.Dependencias;
using eSocialeEmpregador.Servicos;
using Xamarin.Essentials;

namespace eSocialEmpregador.ViewModels
{
    public class TelaSobreViewModel : ESocialBaseViewModel, INavigatedAware, IBackButtonAware
    {
        public TelaSobreViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDadosSessao dadosSessao, IDadosSettings dadosSettings, ITelemetria telemetria, IServicosEsocial servicosEsocial) : base(navigationService, pageDialogService, dadosSettings, telemetria, dadosSessao, servicosEsocial)
        {
            Title = "Sobre o eSocial";
            // Each label already carries its own prefix text, so the page can bind the strings as
            // they are.
            VersaoApp = "Versão: " + DependencyService.Get<IInformacaoApp>().ObtemVersao();
            AlteradoEm = "Alterado em : " + DependencyService.Get<IInformacaoApp>().ObtemDataUltimoBuild();
            Ambiente = "Sistema: " + DeviceInfo.Platform.ToString() + " " + DeviceInfo.VersionString;
            // Reads the dadosSessao constructor argument directly, not a base-class field.
            VersaoMock = "Versão do Mock: " + dadosSessao.ObterVersaoXMLMock();
        }

        private string _versaoApp;
        public string VersaoApp
        {
            get { return _versaoApp; }
            set { SetProperty(ref _versaoApp, value); }
        }

        private string _alteradoEm;
        public string AlteradoEm
        {
            get { return _alteradoEm; }
            set { SetProperty(ref _alteradoEm, value); }
        }

        private string _ambiente;
        public string Ambiente
        {
            get { return _ambiente; }
            set { SetProperty(ref _ambiente, value); }
        }

        private string _versaoMock;
        public string VersaoMock
        {
            get { return _versaoMock; }
            set { SetProperty(ref _versaoMock, value); }
        }

        /// <summary>
        /// Unlike the payroll selection screen, it calls no base handler and simply returns false.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            return false;
        }
    }
}

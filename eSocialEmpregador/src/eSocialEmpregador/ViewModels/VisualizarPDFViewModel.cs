/*
 * Backs a page that shows a PDF whose file path is held in session data and lets the user share
 * it. The constructor copies that path into the bindable Caminho, leaving it unset when the
 * session holds none. CompartilharAsync reads the path again from the session rather than from
 * Caminho and hands it to the Xamarin.Essentials share sheet. On Android, arriving at the page
 * sends navigation straight back.
 */
using eSocialEmpregador.Command;
using eSocialEmpregador.DadosLocais;
using eSocialEmpregador.Servicos;
using eSocialEmpregador.Utils;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace eSocialEmpregador.ViewModels
{
    public class VisualizarPDFViewModel : ESocialBaseViewModel
    {
        private string _caminho;

        public string Caminho
        {
            get { return _caminho; }
            set { SetProperty(ref _caminho, value); }
        }
        /// <summary>
        /// The getter builds a new command object on every read, so two reads of the property
        /// return different instances.
        /// </summary>
        public eSocialCommand CompartilharCommand => new eSocialCommand(async () => await CompartilharAsync());

        public VisualizarPDFViewModel(INavigationService navigationService, 
                                      IPageDialogService pageDialogService,
                                      IDadosSettings dadosSettings,
                                      IDadosSessao dadosSessao,
                                      ITelemetria telemetria,
                                      eSocialeEmpregador.Servicos.IServicosEsocial servicosEsocial)
                                : base(navigationService, 
                                       pageDialogService, 
                                       dadosSettings, 
                                       telemetria, 
                                       dadosSessao, 
                                       servicosEsocial)
        {
            CarregarPdf();
        }

        private async Task CompartilharAsync()
        {
            var filePath = _dadosSessao.ObterCaminhoPDF();

            var contentType = "application/pdf";
            var share = new ShareFile(filePath, contentType);
            // This request serves only to build the File passed below; the share dialog's title is
            // the fixed text "DAE".
            var request = new ShareFileRequest(System.IO.Path.GetFileName(filePath), share);
            await Share.RequestAsync(new ShareFileRequest
            {
                Title = "DAE",
                File = request.File
            });
        }
        private void CarregarPdf()
        {
            var caminhoPDF = _dadosSessao.ObterCaminhoPDF();
            if (string.IsNullOrEmpty(caminhoPDF))
                return;

            Caminho = caminhoPDF;
        }
        /// <summary>
        /// Does nothing on other platforms, so there the page stays open.
        /// </summary>
        private async Task ControleAndroid()
        {
            if (Device.RuntimePlatform != Device.Android)
                return;

            await _navigationService.GoBackAsync();
        }
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            await ControleAndroid();
        }
    }
}

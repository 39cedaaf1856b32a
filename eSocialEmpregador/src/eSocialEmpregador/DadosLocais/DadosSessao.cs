/*
 * Keeps session values in private fields behind paired Obter and Salvar methods. Each Salvar
 * overwrites its field with no checks, and the matching Obter returns the last value stored, or
 * the type's default if nothing was saved yet. FinalizarSessao is the only method that resets
 * several values at once, and it covers just the payroll, token and login credentials.
 */
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Ferias;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.CustomRenderers;
using eSocialEmpregador.Entidades;
using eSocialEmpregador.Enums;
using eSocialEmpregador.Utils;
using eSocialEmpregador.Views;

namespace eSocialEmpregador.DadosLocais
{
    /// <summary>
    /// Holds in-memory state for the current session only, and nothing here survives an app
    /// restart.
    /// </summary>
    public class DadosSessao : IDadosSessao
    {
        private string codigoDeBarrasPDF;
        private string caminhoPDF;
        private ReajusteSalarioTrabalhador reajusteSalario;
        /// <summary>
        /// Starts at 0 until SalvarIndiceEmpregadoSelecionadoCarrouselFolha is called, so reading
        /// it before any save gives index 0, not a "no selection" marker.
        /// </summary>
        private int empregadoSelecionadoCarrousel;
        private string _versaoXmlMock;
        private string usuarioInformado;
        private string codigoAcessoInformado;
        private string senhaInformada;
        private InformacoesPeriodoAquisitivoResult infoPeriodoAquisitivo;
        private TrabalhadorResult _trabalhador;
        private string ultimaTelaNavegada;
        /// <summary>
        /// Starts false. It is never reset by FinalizarSessao, so a busy state saved before logout
        /// stays in place until SalvarIsBusy is called again.
        /// </summary>
        private bool isBusy;
        private bool exibirMensagemFerias;
        /// <summary>
        /// Starts as the enum's zero value. It keeps its value after FinalizarSessao.
        /// </summary>
        private EnumTipoLogin tipoLogin;

        public string ObterCodigoDeBarrasPDF()
        {
            return codigoDeBarrasPDF;
        }
        public void SalvarCodigoDeBarrasPDF(string codigo)
        {
            codigoDeBarrasPDF = codigo;
        }

        public string ObterCaminhoPDF()
        {
            return caminhoPDF;
        }

        public void SalvarCaminhoPDF(string caminho)
        {
            caminhoPDF = caminho;
        }

        public ReajusteSalarioTrabalhador ObterReajusteSalario()
        {
            return reajusteSalario;
        }

        public void SalvarReajusteSalario(ReajusteSalarioTrabalhador reajuste)
        {
            reajusteSalario = reajuste;
        }

        public int ObterIndiceEmpregadoSelecionadoCarrouselFolha()
        {
            return empregadoSelecionadoCarrousel;
        }

        public void SalvarIndiceEmpregadoSelecionadoCarrouselFolha(int empregado)
        {
            empregadoSelecionadoCarrousel = empregado;
        }

        public string ObterVersaoXMLMock()
        {
            return _versaoXmlMock;
        }

        public void SalvarVersaoXMLMock(string versao)
        {
            _versaoXmlMock = versao;
        }

        /// <summary>
        /// This is cleared by FinalizarSessao together with the current payroll.
        /// </summary>
        private string TokenAutenticacaoCorrente { get; set; }

        public string ObterTokenAutenticacaoCorrente()
        {
            return this.TokenAutenticacaoCorrente;
        }

        public void SalvarTokenAutenticacaoCorrente(string tokenAutenticacao)
        {
            this.TokenAutenticacaoCorrente = tokenAutenticacao;
        }

        private FolhaPagamento FolhaPagamentoCorrente { get; set; }

        public FolhaPagamento ObterFolhaPagamentoCorrente()
        {
            return this.FolhaPagamentoCorrente;
        }

        public void SalvarFolhaCorrente(FolhaPagamento folhaPagamento)
        {
            this.FolhaPagamentoCorrente = folhaPagamento;
        }

        /// <summary>
        /// Metodo para finalizar a sessao, retirando o usuario da mesma
        /// </summary>
        public void FinalizarSessao()
        {
            // Only these five values become null. The PDF data, salary adjustment, carousel index,
            // selected worker, vacation info, last screen, busy flag, vacation message flag and
            // login type keep their values after logout.
            this.FolhaPagamentoCorrente = null;
            this.TokenAutenticacaoCorrente = null;
            usuarioInformado = null;
            codigoAcessoInformado = null;
            senhaInformada = null;


        }
        public string ObterUsuarioInformado()
        {
            return usuarioInformado;
        }

        public void SalvarUsuarioInformado(string usuario)
        {
            usuarioInformado = usuario;
        }

        public string ObterCodigoAcessoInformado()
        {
            return codigoAcessoInformado;
        }

        public void SalvarCodigoAcessoInformado(string codigoAcesso)
        {
            codigoAcessoInformado = codigoAcesso;
        }

		/// <summary>
		/// The password is kept exactly as given until FinalizarSessao sets it to null.
		/// </summary>
		public string ObterSenhaInformada()
		{
			return senhaInformada;
		}

		public void SalvarSenhaInformada(string senha)
		{
			senhaInformada = senha;
		}

		/// <summary>
		/// Replaces any earlier vacation info. A null argument clears it, and FinalizarSessao does
		/// not clear it.
		/// </summary>
		public void SalvarInformacoesPeriodoAquisitivo(InformacoesPeriodoAquisitivoResult info)
        {
            infoPeriodoAquisitivo = info;
        }

        public InformacoesPeriodoAquisitivoResult ObterInformacoesPeriodoAquisitivo()
        {
            return infoPeriodoAquisitivo;
        }

        /// <summary>
        /// The selected worker stays after FinalizarSessao, so a new login sees the previous worker
        /// until this is called again.
        /// </summary>
        public void SalvarTrabalhadorSelecionado(TrabalhadorResult trabalhador)
        {
            _trabalhador = trabalhador;
        }

        public TrabalhadorResult ObterTrabalhadorSelecionado()
        {
            return _trabalhador;
        }

        public string ObterUltimaTelaNavegada()
        {
            return ultimaTelaNavegada;
        }

        /// <summary>
        /// Takes any string as given, including null, and does not check it against known screens.
        /// </summary>
        public void SalvarUltimaTelaNavegada(string tela)
        {
            ultimaTelaNavegada = tela;
        }

        public bool ObterIsBusy()
        {
            return isBusy;
        }

        public void SalvarIsBusy(bool busy)
        {
            this.isBusy = busy;
        }

        public bool ObterExibirMensagemFerias()
        {
            return exibirMensagemFerias;
        }

        /// <summary>
        /// Starts false. It is not reset by FinalizarSessao.
        /// </summary>
        public void SalvarExibirMensagemFerias(bool exibirMensagem)
        {
            this.exibirMensagemFerias = exibirMensagem;
        }

        public EnumTipoLogin ObterTipoLogin()
        {
            return tipoLogin;
        }

        public void SalvarTipoLogin(EnumTipoLogin tipoLogin)
        {
            // The parameter has the same name as the field, so this. is needed to assign the field
            // instead of the parameter itself.
            this.tipoLogin = tipoLogin;
        }

    }
}

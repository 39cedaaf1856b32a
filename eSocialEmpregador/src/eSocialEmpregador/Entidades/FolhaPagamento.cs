/*
 * Extends FolhaResult with read-only display properties, each derived on every get from
 * FiltroCompetencias, mostly from its SituacaoFolha code cast to int. Colors come from OnPlatform
 * entries in the application resources, so Application.Current must hold those keys when a color
 * is read. Two totals are fixed at "R$ 0,00" and HabilitaTotalRescisao is always false.
 */
using ESocial.Web.Servicos.Entidades;
using ESocial.Web.Servicos.Entidades.Result;
using eSocialEmpregador.Utils;
using Xamarin.Forms;

namespace eSocialEmpregador.Entidades
{
    public class FolhaPagamento : FolhaResult
    {
        public string DescSituacaoFolha
        {
            get
            {
                return ObterDescStatusFolha((int)FiltroCompetencias.SituacaoFolha);
            }
        }

        public string MesFolhaExtensoFormatado
        {
            get
            {
                return UtilData.converteMesFolha(FiltroCompetencias.Competencia);
            }
        }

        public string AnoFolhaFormatado
        {
            get
            {
                // The year is the first four characters of Competencia. A shorter value throws
                // ArgumentOutOfRangeException, and a null one throws NullReferenceException.
                return FiltroCompetencias.Competencia.Substring(0, 4);
            }
        }

        public string CompetenciaFormatado
        {
            get
            {
                return FiltroCompetencias.Competencia;
            }
        }

        public string TotalLiquidoFormatado
        {
            get
            {
                return "R$ 0,00";
            }
        }

        public string TotalGuiaFormatado
        {
            get {
                return UtilFormatacao.FormataNumeroComMoeda(FiltroCompetencias.ValorDAE);
            }
        }

        public string TextoBotaoEncerrar
        {
            get
            {
                return ObterTextoBotaoEncerrar((int)FiltroCompetencias.SituacaoFolha);
            }
        }

        public bool ExibirFolhaEncerrada
        {
            get
            {
                return FolhaEncerrada((int)FiltroCompetencias.SituacaoFolha);
            }
        }

        public string TotalRescisaoFormatado
        {
            get
            {
                return "R$ 0,00";
            }
        }

        public bool HabilitaTotalRescisao
        {
            get
            {
                return false;
            }
        }

        public Xamarin.Forms.Color CorDaSituacaoFolha
        {
            get
            {
                return CorDaSituacao((int)FiltroCompetencias.SituacaoFolha);
            }
        }

        public Xamarin.Forms.Color CorDoAlertaSituacaoFolha
        {
            get
            {
                return CorDoAlertaSituacao((int)FiltroCompetencias.SituacaoFolha);
            }
        }

        public Color RecuperaCorPorPlataforma(string recurso)
        {
            // A missing key throws, and a resource of another type fails the cast. The implicit
            // conversion then picks the entry's value for the running platform.
            return (OnPlatform<Color>)Application.Current.Resources[recurso];
        }

        public bool HabilitaIconeSituacaoAlerta {
            get {
                return AlertaSituacao((int)FiltroCompetencias.SituacaoFolha);
            }
        }

        private string ObterDescStatusFolha(int situacao)
        {

            // Raw codes 0 to 6 map to fixed labels and any other code gives an empty string. For
            // example, code 4 yields "ENCERRADA".
            switch (situacao)
            {
                case 0:
                    return "TODAS";

                case 1:
                    return "SEM INFORMAÇÃO";

                case 2:
                    return "PENDENTE";

                case 3:
                    return "EM EDIÇÃO";

                case 4:
                    return "ENCERRADA";

                case 5:
                    return "SEM MOVIMENTAÇÃO";

                case 6:
                    return "REABERTA";

                default:
                    return "";
            }
        }

        private string ObterTextoBotaoEncerrar(int situacao)
        {
            // FolhaEncerrada below uses the same test, so this label and ExibirFolhaEncerrada
            // always switch together; every other code, unknown ones included, gets the close
            // label.
            if (situacao == (int)EnumSituacaoFolha.Encerrado)
            {
                return "Guia de pagamento";
            }
            else {
                return "Encerrar folha";
            }
        }

        private bool FolhaEncerrada(int situacao)
        {
            if (situacao == (int)EnumSituacaoFolha.Encerrado)
            {
                return true;
            }
            else {
                return false;
            }
        }

        public long IdContratoCorrente { get; set; }

        private Xamarin.Forms.Color CorDaSituacao(int situacao)
        {


            // Encerrado, SemInformacao and Pendente get green and every other code gets red. The
            // alert color below leaves out Pendente, so Pendente shows a green status color with a
            // red alert color.
            if (situacao == (int)EnumSituacaoFolha.Encerrado
                || situacao == (int)EnumSituacaoFolha.SemInformacao
                || situacao == (int)EnumSituacaoFolha.Pendente) //"ENCERRADA", "SEM INFORMAÇÃO" ou "PENDENTE"
            {
                return RecuperaCorPorPlataforma("CorVerdeEscuroTituloBotao"); ;
            }
            else
            {
                return RecuperaCorPorPlataforma("CorVermelhoTextoAlerta");
            }

        }

        private Xamarin.Forms.Color CorDoAlertaSituacao(int situacao)
        {
            if (situacao == (int)EnumSituacaoFolha.Encerrado
               || situacao == (int)EnumSituacaoFolha.SemInformacao) //"ENCERRADA" ou "SEM INFORMAÇÃO"
            {
                return RecuperaCorPorPlataforma("CorVerdeEscuroTituloBotao"); ;
            }
            else
            {
                return RecuperaCorPorPlataforma("CorVermelhoTextoAlerta");
            }
        }

        private bool AlertaSituacao(int situacao)
        {
            // Returns false exactly when CorDoAlertaSituacao would return green, keeping the alert
            // icon flag in step with the alert color.
            if (situacao == (int)EnumSituacaoFolha.Encerrado
               || situacao == (int)EnumSituacaoFolha.SemInformacao) //"ENCERRADA" ou "SEM INFORMAÇÃO"
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}

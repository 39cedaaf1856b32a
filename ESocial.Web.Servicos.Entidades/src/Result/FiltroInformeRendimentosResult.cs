/*
 * The constructor creates an empty FiltroPesquisa, so the filter is never null right after
 * construction.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class FiltroInformeRendimentosResult : ModelResult
    {
        public FiltroInformeRendimentosResult() { FiltroPesquisa = new FiltroPesquisa(); }

        public FiltroPesquisa FiltroPesquisa { get; set; }
    }
}

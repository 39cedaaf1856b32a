/*
 * Pairs a FechamentoFolha with the ModelResult status fields; the constructor leaves it null.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class FechamentoFolhaResult : ModelResult
    {
        public FechamentoFolhaResult() { }

        public FechamentoFolha FechamentoFolha { get; set; }
    }
}

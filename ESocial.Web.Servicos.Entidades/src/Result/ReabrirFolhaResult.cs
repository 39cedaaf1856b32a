/*
 * Adds nothing to ModelResult, so only the status fields carry the outcome.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class ReabrirFolhaResult : ModelResult
    {
        public ReabrirFolhaResult() { }
    }
}

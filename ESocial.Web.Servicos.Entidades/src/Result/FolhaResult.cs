/*
 * The constructor creates a FiltroCompetencias, so callers can fill it without checking for null
 * first.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class FolhaResult : ModelResult
    {
        public FolhaResult() { FiltroCompetencias = new FiltroCompetencias(); }

        public FiltroCompetencias FiltroCompetencias { get; set; }
    }
}

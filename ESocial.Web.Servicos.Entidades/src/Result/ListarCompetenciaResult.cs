/*
 * Holds a list of CompetenciaResult with the status fields; the constructor starts the list empty
 * rather than null, so callers can add to it directly.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    using System.Collections.Generic;

    public class ListarCompetenciaResult : ModelResult
    {
        public ListarCompetenciaResult() { ListaCompetencia = new List<CompetenciaResult>(); }

        public List<CompetenciaResult> ListaCompetencia { get; set; }
    }
}

/*
 * Holds a list of TrabalhadorResult with the status fields; the constructor starts the list empty
 * rather than null, so callers can add to it directly.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    using System.Collections.Generic;

    public class ListarTrabalhadorResult : ModelResult
    {
        public ListarTrabalhadorResult() { ListaTrabalhador = new List<TrabalhadorResult>(); }

        public List<TrabalhadorResult> ListaTrabalhador { get; set; }
    }
}

/*
 * Carries remuneration lines as RemuneracaoWeb entries; the constructor starts the list empty
 * rather than null.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    using System.Collections.Generic;

    public class RemuneracaoResult : ModelResult
    {
        public RemuneracaoResult() { ListaRemuneracaoRubrica = new List<RemuneracaoWeb>(); }

        public List<RemuneracaoWeb> ListaRemuneracaoRubrica { get; set; }
    }
}

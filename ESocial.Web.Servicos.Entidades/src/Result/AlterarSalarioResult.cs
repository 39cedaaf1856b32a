/*
 * Pairs a ReajusteSalarioTrabalhador with the ModelResult status fields; the constructor leaves it
 * null.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class AlterarSalarioResult : ModelResult
    {
        public AlterarSalarioResult() { }

        public ReajusteSalarioTrabalhador ReajusteSalarioTrabalhador { get; set; }
    }
}

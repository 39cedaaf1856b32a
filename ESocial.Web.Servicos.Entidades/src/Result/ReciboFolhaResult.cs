/*
 * Pairs a ReciboFolha with the ModelResult status fields; the constructor leaves it null.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class ReciboFolhaResult : ModelResult
    {
        public ReciboFolhaResult() { }

        public ReciboFolha ReciboFolha { get; set; }
    }
}

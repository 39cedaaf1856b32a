/*
 * Carries a vacation receipt as raw bytes, together with the ModelResult status fields.
 */
namespace ESocial.Web.Servicos.Entidades.Ferias
{
    using ESocial.Web.Servicos.Entidades.Result;

    public class ReciboFeriasResult : ModelResult
    {
        public byte[] ReciboFerias { get; set; }
    }
}

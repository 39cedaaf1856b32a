/*
 * Base for the result types that derive from it, giving each one a status code, sub-code, message,
 * ticket and token.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class ModelResult
    {
        public int Codigo { get; set; }

        public int SubCodigo { get; set; }

        public string Mensagem { get; set; }

        public string Ticket { get; set; }

        public string Token { get; set; }
    }
}

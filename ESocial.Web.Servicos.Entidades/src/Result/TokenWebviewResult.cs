/*
 * Carries a login URL string, along with the ModelResult status fields.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class TokenWebviewResult : ModelResult
    {
        public string UrlLoginTokenWebview { get; set; }
        public TokenWebviewResult() { }
    }
}

/*
 * Login result that also carries period filters. Its constructor creates an empty
 * FiltroCompetencias and an EmpregadorWeb holding the given CPF as NumeroInscricao, with
 * EhDomestico set to true, the same way AutenticarResult does.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class LoginFolhaResult : ModelResult
    {
        public LoginFolhaResult(string cpf) {
            FiltroCompetencias = new FiltroCompetencias();
            Empregador = new EmpregadorWeb();
            Empregador.NumeroInscricao = cpf;
            Empregador.EhDomestico = true;
        }

        public EmpregadorWeb Empregador { get; set; }
        public int Logado { get; set; }

        public FiltroCompetencias FiltroCompetencias { get; set; }
    }
}

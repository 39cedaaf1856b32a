/*
 * Login result whose constructor builds an EmpregadorWeb holding the given CPF as NumeroInscricao,
 * with EhDomestico set to true. Empregador is therefore never null right after construction.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class AutenticarResult : ModelResult
    {
        public AutenticarResult(string cpf)
        {
            Empregador = new EmpregadorWeb();
            Empregador.NumeroInscricao = cpf;
            Empregador.EhDomestico = true;
        }
        public EmpregadorWeb Empregador { get; set; }
        public int Logado { get; set; }
    }
}

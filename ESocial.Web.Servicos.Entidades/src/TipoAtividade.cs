/*
 * Activity types numbered 0 to 7; Nenhum (0) is the value an unset field reads as.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum TipoAtividade
    {
        Nenhum = 0,
        ProdutorRural = 1,
        PessoaFisicaComEmpregados = 2,
        TitularCartorio = 3,
        AdquirenteProducaoRural = 4,
        Outra = 5,
        Produtor = 6,
        Pescador = 7
    }
}

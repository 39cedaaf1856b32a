/*
 * Registration number kinds 0 to 4; Nenhum (0) means none is set.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public enum TipoInscricao
    {
        Nenhum = 0,
        Cnpj = 1,
        Cpf = 2,
        Caepf = 3,
        Cno = 4
    }
}

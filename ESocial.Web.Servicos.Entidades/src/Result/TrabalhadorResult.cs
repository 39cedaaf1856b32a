/*
 * Flat worker row with the CPF and contract id stored as strings, built either from entity objects
 * or from raw values.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class TrabalhadorResult
    {
        public TrabalhadorResult() { }

        public TrabalhadorResult(Trabalhador trabalhador, InformacoesTrabalhador infTrabalhador, long idContrato)
        {
            Nome = infTrabalhador.NomeTrab;
            // The CPF is a long, so ToString drops leading zeros; PadLeft puts them back, turning
            // 1234567890 into "01234567890".
            Cpf = trabalhador.Cpf.ToString().PadLeft(11, '0');
            IdContrato = idContrato.ToString();
            Nis = infTrabalhador.NisTrab;
        }

        /// <summary>
        /// A null cpf throws on PadLeft, and a string longer than 11 characters is left unchanged.
        /// Only this constructor sets Situacao; the other one leaves it at 0, which names no
        /// member.
        /// </summary>
        public TrabalhadorResult(string cpf, string nome, long idContrato, string nis, EnumSituacaoTrabalhador situacao)
        {
            Nome = nome;
            Cpf = cpf.PadLeft(11, '0');
            IdContrato = idContrato.ToString();
            Nis = nis;
            Situacao = situacao;
        }

        public string Nome { get; set; }

        public string IdContrato { get; set; }

        public string Cpf { get; set; }

        public string Nis { get; set; }

        public EnumSituacaoTrabalhador Situacao { get; set; }
    }
}

/*
 * Holds the result of a CNPJ block check in settable properties; EmpregadorWeb treats any non-null
 * instance as the check having run.
 */
namespace ESocial.Web.Servicos.Entidades
{
	public class BloqueioCnpj
	{
		public BloqueioCnpj()
		{
		}

		public string RazaoSocial { get; set; }
		public string NrInscricao { get; set; }
		public bool CNPJValido { get; set; }
		public bool Bloqueado { get; set; }
		public string Situacao { get; set; }
		public string Motivo { get; set; }


	}
}

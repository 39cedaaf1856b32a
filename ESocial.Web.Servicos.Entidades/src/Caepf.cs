/*
 * Plain settable record of one CAEPF registration linked to a CPF, with its start date and
 * enum-typed status, contributor type, activity and qualification.
 */
using System;

namespace ESocial.Web.Servicos.Entidades
{
	public class Caepf
	{
		public Caepf()
		{
		}

		public long Cpf { get; set; }
		public long NumeroCaepf { get; set; }
		public DateTime DataInicio { get; set; }
		public Situacao Situacao { get; set; }
		public TipoContribuinte TipoContribuinte { get; set; }
		public TipoAtividade TipoAtividade { get; set; }
		public Qualificacao Qualificacao { get; set; }
		public string DescricaoQualificacao { get; set; }

	}
}

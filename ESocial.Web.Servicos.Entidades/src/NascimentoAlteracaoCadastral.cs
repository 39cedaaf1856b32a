/*
 * Holds a person's birth record: date, municipality code, state, countries of birth and
 * nationality, and parents' names.
 */
using System;

namespace ESocial.Web.Servicos.Entidades
{
    public class NascimentoAlteracaoCadastral
    {
        /// <summary>
        /// Not nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime DataNascimento { get; set; }

        public int? CodigoMunicipio { get; set; }

        public string Uf { get; set; }

        public string PaisNascimento { get; set; }

        public string PaisNacionalidade { get; set; }

        public string NomeMae { get; set; }

        public string NomePai { get; set; }
    }
}

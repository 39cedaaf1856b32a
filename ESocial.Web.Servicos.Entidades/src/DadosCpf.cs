/*
 * Plain settable record of a person's CPF registration data: name, parents, contact, address and
 * status fields, mostly kept as strings.
 */
using System;

namespace ESocial.Web.Servicos.Entidades
{
    public class DadosCpf
    {

        public DadosCpf()
        {

        }
        public string Telefone { get; set; }
        public string Situacao { get; set; }
        public string Sexo { get; set; }
        public string OrigemAlteracao { get; set; }
        public string Numero { get; set; }
        public string Nome { get; set; }
        public string Nacionalidade { get; set; }
        public string Municipio { get; set; }
        public string Mae { get; set; }
        public string Titulo { get; set; }
        public string Logradouro { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Kept as a string, unlike DataAlteracao, so no date parsing or validation happens here.
        /// </summary>
        public string DataNascimento { get; set; }
        public DateTime DataAlteracao { get; set; }
        public string DDD { get; set; }
        public string Complemento { get; set; }
        /// <summary>
        /// Numeric codes mix types here: this one is an int, while CodMunicipio is a string.
        /// </summary>
        public int CodUnidadeAdministrativa { get; set; }
        public string CodMunicipio { get; set; }
        public string CEP { get; set; }
        public string Bairro { get; set; }
        public bool InformacaoAtual { get; set; }
        public string UF { get; set; }


    }
}

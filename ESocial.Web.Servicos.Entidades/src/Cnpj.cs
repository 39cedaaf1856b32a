/*
 * Mutable snapshot of a company registration: address, activity codes, status and dates, plus text
 * fields for a lookup's return and error output.
 */
using System;
using System.Collections.ObjectModel;

namespace ESocial.Web.Servicos.Entidades
{
    public class Cnpj
    {
        public Cnpj()
        {

        }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Cep { get; set; }
        public string Municipio { get; set; }
        public string UF { get; set; }
        public string Bairro { get; set; }
        public string CnpjEnteFederResp { get; set; }
        public string IndicativoEnteFederResp { get; set; }
        /// <summary>
        /// Starts null, so callers must create the collection before adding codes.
        /// </summary>
        public Collection<string> CnaeSecundarios { get; set; }
        public string CnaePrincipal { get; set; }
        /// <summary>
        /// Nullable so that an absent date stays null instead of reading as DateTime.MinValue.
        /// </summary>
        public DateTime? DataPrimeiroVinculo { get; set; }
        public DateTime? DataBaixa { get; set; }
        public DateTime? DataAbertura { get; set; }
        public string MotivoSituacaoCadastral { get; set; }
        public string SituacaoCadastral { get; set; }
        public string NaturezaJuridica { get; set; }
        public string CpfResponsavel { get; set; }
        public string NomeEmpresa { get; set; }
        public string NrCnpj { get; set; }
        public string Retorno { get; set; }
        public string LinhaErro { get; set; }
        public string Erro { get; set; }
        public string RetornoRotina { get; set; }
        public string TipoLogradouro { get; set; }
        /// <summary>
        /// Refers to another Cnpj of the same type, so one record can nest a second full record of
        /// identical shape.
        /// </summary>
        public Cnpj Filial { get; set; }

    }

}

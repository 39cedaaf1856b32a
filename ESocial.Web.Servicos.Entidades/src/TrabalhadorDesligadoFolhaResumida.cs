/*
 * Dismissed worker row with a final salary; IdContrato and Cpf are JsonIgnore, so serialized
 * output carries only Nome and SalarioFinal.
 */
namespace ESocial.Web.Servicos.Entidades
{
    using Newtonsoft.Json;

    public class TrabalhadorDesligadoFolhaResumida
    {
        public TrabalhadorDesligadoFolhaResumida() { }

        [JsonIgnore]
        public long IdContrato { get; set; }

        public string Nome { get; set; }

        [JsonIgnore]
        public string Cpf { get; set; }

        public decimal SalarioFinal { get; set; }
    }
}

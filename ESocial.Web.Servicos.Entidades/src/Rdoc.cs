/*
 * Represents one payment document with its dates, principal, status and breakdown lines. Under
 * Newtonsoft.Json only the payment date, principal and breakdown list are serialized.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ESocial.Web.Servicos.Entidades
{
    public class Rdoc
    {
        [JsonIgnore]
        public long NrDocumento { get; set; }
        [JsonIgnore]
        public string DataLimitePagamento { get; set; }
        [JsonIgnore]
        public string DataVencimento { get; set; }
        [JsonIgnore]
        public string DataGeracao { get; set; }
        public string DataPagamento { get; set; }
        public decimal ValorPrincipal { get; set; }
        [JsonIgnore]
        public string Situacao { get; set; }
        [JsonIgnore]
        public string Tipo { get; set; }
        /// <summary>
        /// Started empty by the constructor; because of Desmembramento.Equals, entries with the
        /// same Codigo count as equal for Contains and Remove.
        /// </summary>
        public List<Desmembramento> ListaDesmembramentos { get; set; }

        public Rdoc()
        {
            ListaDesmembramentos = new List<Desmembramento>();
        }
    }
}

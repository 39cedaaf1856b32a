/*
 * Holds Rdoc documents, the principal amount paid and the desmembramento totals.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    using System.Collections.Generic;

    public class RdocResult : ModelResult
    {
        public RdocResult() { }

        /// <summary>
        /// Allocates an array of the given length with every slot null; RdocResult(3) gives three
        /// null slots, and a negative count throws OverflowException.
        /// </summary>
        public RdocResult(int qtdeDocumentos)
        {
            Rdocs = new Rdoc[qtdeDocumentos];
        }

        public Rdoc[] Rdocs { get; set; }

        public decimal ValorPrincipalPago { get; set; }

        public List<Desmembramento> ListaTotalDesmembramento { get; set; }
    }
}

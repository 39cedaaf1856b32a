/*
 * Pairs a competence text with the bytes of a generated receipt.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public class ReciboFolha
    {
        public string Competencia { get; set; }

        public byte[] ReciboGerado { get; set; }
    }
}

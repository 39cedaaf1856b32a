/*
 * Transport voucher settings: pass count, repeat flag, concession form, benefit value and the
 * value used for deductions, tied to one RemuneracaoWeb entry.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public class ValeTransporte
    {
        public ValeTransporte() { }

        public long Id { get; set; }

        public RemuneracaoWeb Remuneracao { get; set; }

        public int QuantidadePassagens { get; set; }

        public bool RepetirProximosMeses { get; set; }

        public int FormaConcessao { get; set; }

        public decimal ValorBeneficio { get; set; }

        public decimal ValorFinsDesconto { get; set; }
    }
}

/*
 * Records one salary change on a contract: the old and new amounts and its date.
 */
using System;

namespace ESocial.Web.Servicos.Entidades
{
    public class ReajusteSalarioTrabalhador
    {
        public long IdContrato { get; set; }
        public decimal ValorSalarioAntesAlteracao { get; set; }
        public decimal ValorNovoSalario { get; set; }
        public DateTime DataAlteracao { get; set; }
    }
}

using ESocial.Web.Servicos.Entidades;

namespace eSocialeEmpregador.Servicos
{
    /// <summary>
    /// JSON body of AlterarSalarioAsync: {"alterarSalario": {...}}.
    /// </summary>
    public class AlterarSalario
    {
        public ReajusteSalarioTrabalhador alterarSalario { get; set; }
    }
}

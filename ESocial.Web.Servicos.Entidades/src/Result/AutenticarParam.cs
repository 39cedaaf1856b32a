/*
 * Holds the three login strings ni, codigo and senha.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    public class AutenticarParam
    {
        /// <summary>
        /// All three parameters are strings, so passing them in the wrong order still compiles but
        /// stores each value under the wrong property.
        /// </summary>
        public AutenticarParam(string ni, string codigo, string senha)
        {
            this.ni = ni;
            this.codigo = codigo;
            this.senha = senha;
        }

        public string ni { get; set; }
        public string codigo { get; set; }
        public string senha { get; set; }
    }
}

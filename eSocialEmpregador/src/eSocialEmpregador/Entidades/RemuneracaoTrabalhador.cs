/*
 * Groups a list of RemuneracaoRubrica items with a contract id and a competencia, both kept as
 * strings.
 */
using System.Collections.Generic;
using ESocial.Web.Servicos.Entidades;

namespace eSocialEmpregador.Entidades
{
    public class RemuneracaoTrabalhador
    {
        public string idContrato
        {
            get;
            set;
        }
        public List<RemuneracaoRubrica> rubricas { get; set; }
        public string competencia
        {
            get;
            set;
        }
    }
}

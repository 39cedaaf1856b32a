/*
 * Holds the available years, as strings, and the worker-year entries for a search. The constructor
 * starts both lists empty so callers can add without null checks.
 */
using System.Collections.Generic;

namespace ESocial.Web.Servicos.Entidades
{
    public class FiltroPesquisa
    {
        public List<string> ListaAnoDisponivel { get; set; }
        public List<TrabalhadorAnoInformeRendimentos> ListaTrabalhadorAno { get; set; }

        public FiltroPesquisa()
        {
            ListaAnoDisponivel = new List<string>();
            ListaTrabalhadorAno = new List<TrabalhadorAnoInformeRendimentos>();
        }
    }
}

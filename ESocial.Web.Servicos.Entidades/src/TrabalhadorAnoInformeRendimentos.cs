/*
 * Groups the active and inactive workers of one year together with a message.
 */
namespace ESocial.Web.Servicos.Entidades
{
    using System.Collections.Generic;

    public class TrabalhadorAnoInformeRendimentos
    {
        /// <summary>
        /// Both lists start empty, so callers can add without checking for null, and a year with no
        /// workers gives two empty lists rather than null.
        /// </summary>
        public TrabalhadorAnoInformeRendimentos()
        {
            ListaTrabalhadoresAtivos = new List<DadosTrabalhador.InformacoesTrabalhador>();
            ListaTrabalhadoresInativos = new List<DadosTrabalhador.InformacoesTrabalhador>();
        }

        public int Ano { get; set; }

        public string Mensagem { get; set; }

        public List<DadosTrabalhador.InformacoesTrabalhador> ListaTrabalhadoresAtivos { get; set; }

        public List<DadosTrabalhador.InformacoesTrabalhador> ListaTrabalhadoresInativos { get; set; }
    }
}

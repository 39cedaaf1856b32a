/*
 * Describes one interval whose integer fields are nullable to mark absence, while its start and
 * end times stay unparsed strings.
 */
namespace ESocial.Web.Servicos.Entidades
{
    public class HorarioIntervalo
    {
        public int? TipoIntervalo { get; set; }

        public int? DuracaoIntervalo { get; set; }

        public string InicioIntervalo { get; set; }

        public string TerminoIntervalo { get; set; }

        public string DescricaoIntervalo { get; set; }
    }
}

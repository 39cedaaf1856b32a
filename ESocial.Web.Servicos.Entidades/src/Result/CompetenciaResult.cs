/*
 * Describes one payroll period for display: its code and text, a numeric situation with its
 * labels, the paid amount, Rdoc documents and desmembramento entries. Unlike the result types that
 * derive from ModelResult, it carries no status fields. RetornaSituacao turns a numeric situation
 * into its label.
 */
namespace ESocial.Web.Servicos.Entidades.Result
{
    using System.Collections.Generic;

    public class CompetenciaResult
    {
        public CompetenciaResult() { }

        public CompetenciaResult(Competencia competencia)
        {
        }

        public string Competencia { get; set; }

        public string CompetenciaTexto { get; set; }

        public int Situacao { get; set; }

        public string SituacaoTexto { get; set; }

        public string SituacaoRdoc { get; set; }

        public decimal ValorPago { get; set; }

        public Rdoc[] Rdocs { get; set; }

        /// <summary>
        /// A public field rather than a property; it stays null unless assigned.
        /// </summary>
        public List<Desmembramento> ListaDesmembramento;

        /// <summary>
        /// Maps a situation code to a Portuguese label, using the same numbers as
        /// EnumSituacaoFolha. For example, 4 gives "Encerrada". Any code outside 0 to 9, such as 10
        /// or -1, falls to the default and returns "Todas", the same text as 0.
        /// </summary>
        public static string RetornaSituacao(int situacao)
        {
            switch (situacao)
            {
                case 0:
                    return "Todas";
                case 1:
                    return "Sem Informação";
                case 2:
                    return "Pendente";
                case 3:
                    return "Em Edição";
                case 4:
                    return "Encerrada";
                case 5:
                    return "Sem Movimentação";
                case 6:
                    return "Reaberta";
                case 7:
                    return "Concluída";
                case 8:
                    return "Sem Informação CAEF";
                case 9:
                    return "Sem Movimentação CAEF";
                default:
                    return "Todas";
            }
        }
    }
}

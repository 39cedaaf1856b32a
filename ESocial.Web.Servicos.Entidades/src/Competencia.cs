/*
 * Payroll period entry keyed by PeriodoApuracao, an int that is read as a string of digits: six
 * digits for year and month, four for a year-only period. The description properties derive their
 * labels from that digit count.
 */
namespace ESocial.Web.Servicos.Entidades
{
    /// <summary>
    /// Classe responsavel por armazenar informações relacionadas a competencia da folha
    /// </summary>
    public class Competencia
    {
        /// <summary>
        /// Expected as yyyyMM, e.g. 202305, or yyyy, e.g. 2023; the getters below slice its decimal
        /// string.
        /// </summary>
        public int PeriodoApuracao { get; set; }

        public EnumSituacaoFolha Situacao { get; set; }

        public int Ordem { get; set; }

        public string Vencimento
        {
            get
            {
                int mes = 0;
                int ano = 0;
                string strPeriodoApuracao = PeriodoApuracao.ToString();

                ano = System.Convert.ToInt16(strPeriodoApuracao.Substring(0, 4));

                if (strPeriodoApuracao.Length == 6)
                {
                    mes = System.Convert.ToInt16(strPeriodoApuracao.Substring(4, 2));
                    mes = (mes % 12) + 1;
                    if (mes == 1)
                        ano++;
                }
                else if (strPeriodoApuracao.Length == 4)
                {
                    mes = 1;
                    ano++;
                }
                return string.Empty;
            }
        }

        public string Descricao
        {
            get
            {
                // Fewer than five digits marks a year-only period, so 2023 gives "Décimo
                // Terceiro"; 202305 gives "05", the fifth and sixth characters.
                if (PeriodoApuracao.ToString().Length < 5)
                    return "Décimo Terceiro";
                else
                    return PeriodoApuracao.ToString().Substring(4, 2);
            }
        }

        public string DescricaoResumida
        {
            get
            {
                // Uses the same digit test as Descricao, with a shorter label for the year-only
                // case.
                if (PeriodoApuracao.ToString().Length < 5)
                    return "13º salário";
                else
                    return PeriodoApuracao.ToString().Substring(4, 2);
            }
        }
    }
}

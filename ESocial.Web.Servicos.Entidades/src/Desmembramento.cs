/*
 * Holds one breakdown line of a payment document, with its code, description and principal,
 * interest and fine amounts, and maps a code string to a description text. RetornaTipo picks
 * between two fixed tables using the thirteenth-salary flag. Equals treats two breakdowns as the
 * same when their Codigo matches.
 */
using Newtonsoft.Json;
using System;

namespace ESocial.Web.Servicos.Entidades
{
    public class Desmembramento
    {
        public int Codigo { get; set; }
        public string Tipo { get; set; }
        public decimal ValorPrincipalDesmembramento { get; set; }
        public decimal ValorJurosDesmembramento { get; set; }
        public decimal ValorMultaDesmembramento { get; set; }

        /// <summary>
        /// Walks a chain of exact, ordinal, case-sensitive string comparisons, so "0561" or " 561"
        /// match nothing, and a null codigo throws NullReferenceException at the first Equals. The
        /// flag selects the table, and the same code can give different text in each: "1718" yields
        /// one text when the flag is false and another when it is true.
        /// </summary>
        public static String RetornaTipo(String codigo, bool decimoTerceiro = false)
        {
            if (!decimoTerceiro)
            {
                if (codigo.Equals("561"))
                {
                    return "IRRF – EMPREGADO DOMÉSTICO";
                }
                if (codigo.Equals("1082"))
                {
                    return "CP SEGURADOS – EMPREGADO DOMÉSTICO";
                }
                if (codigo.Equals("1138"))
                {
                    return "CP PATRONAL – EMPREGADO DOMÉSTICO";
                }
                if (codigo.Equals("1251"))
                {
                    return "FGTS – DEP COMPENSATÓRIO MENSAL";
                }
                if (codigo.Equals("1253"))
                {
                    return "FGTS – MULTA RESCISÓRIA 40% OU 20%";
                }
                if (codigo.Equals("1254"))
                {
                    return "FGTS – CONTRIBUIÇÃO SOCIAL 10%";
                }
                if (codigo.Equals("1646"))
                {
                    return "CP PATRONAL - GILRAT - EMPREGADO DOMÉSTICO";
                }
                if (codigo.Equals("1718"))
                {
                    return "FGTS – DEPÓSITO MENSAL";
                }
                if (codigo.Equals("1719"))
                {
                    return "ENCARGOS DO FGTS";
                }
            }
            else
            {
                if (codigo.Equals("561"))
                {
                    return "IRRF - EMPREGADO DOMÉSTICO - 13 SALÁRIO";
                }
                if (codigo.Equals("1082"))
                {
                    return "CP SEGURADOS - EMPREGADO DOMÉSTICO - 13 SALÁRIO";
                }
                if (codigo.Equals("1138"))
                {
                    return "CP PATRONAL - EMP DOMÉSTICO - 13 SALÁRIO";
                }
                if (codigo.Equals("1251"))
                {
                    return "FGTS – DEP COMPENSATÓRIO MENSAL";
                }
                if (codigo.Equals("1646"))
                {
                    return "CP PATRONAL - GILRAT - EMP DOM - 13 SALÁRIO";
                }
                if (codigo.Equals("1718"))
                {
                    return "FGTS - Mensal";
                }
                if (codigo.Equals("1719"))
                {
                    return "ENCARGOS DO FGTS";
                }
            }
            // Reached for any code missing from the chosen table, so callers get an empty string
            // rather than null; "1253" with decimoTerceiro true ends here, since only the regular
            // table lists it.
            return string.Empty;
        }

        /// <summary>
        /// Compares only Codigo, so two breakdowns with equal Codigo but different Tipo or amounts
        /// are equal. A null or non-Desmembramento argument gives false, and List.Contains and
        /// List.Remove rely on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            Desmembramento outro = obj as Desmembramento;
            return outro != null && this.Codigo == outro.Codigo;
        }
    }
}

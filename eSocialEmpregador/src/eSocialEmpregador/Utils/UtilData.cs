/*
 * Static helpers for dates held as "dd/MM/yyyy" strings and for payroll periods (competência) held
 * as "yyyyMM", or as four characters alone for the 13th-salary period. String dates go through
 * DateStringToDateTime, which parses with the invariant culture and falls back to
 * DateTime.MinValue when parsing fails, so comparisons, day differences and formatters built on it
 * treat bad input as that minimum date instead of failing. The competência helpers read the month
 * through MesCompetencia and step forward or back with the year-only 13th period placed between
 * November and December.
 */
using System;
using System.Globalization;

namespace eSocialEmpregador.Utils
{
    public static class UtilData
    {
        public static bool IsData1MaiorData2(DateTime data1, DateTime data2)
        {
            // DateTime.Compare looks at ticks only, so a local and a UTC value with the same clock
            // reading count as equal.
            return (DateTime.Compare(data1, data2) > 0);
        }

        public static bool IsData1MaiorIgualData2(DateTime data1, DateTime data2)
        {
            return (DateTime.Compare(data1, data2) >= 0);
        }

        /// <summary>
        /// Both strings must be exact dd/MM/yyyy; an unparseable one becomes DateTime.MinValue, so
        /// a bad data2 makes the result true for any data1, and two bad strings compare equal,
        /// which is also true.
        /// </summary>
        public static bool IsData1MaiorIgualData2(string data1, string data2)
        {
            DateTime dt_data1 = DateStringToDateTime(data1);
            DateTime dt_data2 = DateStringToDateTime(data2);
            return (DateTime.Compare(dt_data1, dt_data2) >= 0);
        }

        public static bool IsData1IgualData2(DateTime data1, DateTime data2)
        {
            return (DateTime.Compare(data1, data2) == 0);
        }

        public static bool IsData1MenorData2(DateTime data1, DateTime data2)
        {
            return (DateTime.Compare(data1, data2) < 0);
        }

        public static bool IsData1MenorIgualData2(DateTime data1, DateTime data2)
        {
            return (DateTime.Compare(data1, data2) <= 0);
        }

        /// <summary>
        /// Accepts only two-digit day and month and a four-digit year with slashes, so "05/03/yyyy"
        /// passes but "5/3/yyyy" or a string carrying a time fails; the parsed value is discarded.
        /// </summary>
        public static bool IsDate(string date)
        {
            var culture = CultureInfo.InvariantCulture;
            return DateTime.TryParseExact(date, @"dd/MM/yyyy",
                culture,
                DateTimeStyles.None,
                out DateTime dataConvertida);
        }

        /// <summary>
        /// Requires seconds and the 24-hour clock; "dd/MM/yyyy HH:mm" without seconds fails and
        /// leaves dataConvertida as DateTime.MinValue.
        /// </summary>
        public static bool IsDateTime(string date, out DateTime dataConvertida)
        {
            var culture = CultureInfo.InvariantCulture;
            return DateTime.TryParseExact(date, @"dd/MM/yyyy HH:mm:ss",
                culture,
                DateTimeStyles.None,
                out dataConvertida);
        }

        /// <summary>
        /// The boolean from TryParseExact is dropped, so a failed parse returns the out value's
        /// default, DateTime.MinValue; callers that need to tell bad input from a real date can
        /// check with IsDate first.
        /// </summary>
        public static DateTime DateStringToDateTime(string dateStr)
        {
            DateTime.TryParseExact(dateStr, @"dd/MM/yyyy",
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out DateTime dataConvertida);
            return dataConvertida;
        }

        /// <summary>
        /// Returns dataFin minus dataIni in days, negative when dataFin is earlier; the 10th and
        /// 15th of one month give 5.0. A bad string counts as DateTime.MinValue, so a single bad
        /// input yields a very large number of days.
        /// </summary>
        public static double DiffDatas(string dataIni, string dataFin)
        {
            DateTime dtIni = DateStringToDateTime(dataIni);
            DateTime dtFin = DateStringToDateTime(dataFin);
            return (dtFin - dtIni).TotalDays;
        }

        /// <summary>
        /// Turns "dd/MM/yyyy" into "ddMMyyyy" by removing every slash; a null data throws
        /// NullReferenceException.
        /// </summary>
        public static string RemoveBarrasData(string data)
        {
            return data.Replace("/", "");
        }

        /// <summary>
        /// Uses local time and adds brackets and a trailing space so a log message can be appended
        /// directly.
        /// </summary>
        public static string DataHoraNowFormatadaParaLog()
        {
            var data = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            return "[" + data + "] ";
        }

        /// <summary>
        /// Null or empty gives an empty string; otherwise the text is reparsed and rewritten, so an
        /// unparseable string comes back as DateTime.MinValue formatted. Without a culture argument
        /// the "/" in the pattern becomes the current culture's date separator.
        /// </summary>
        public static string FormataDataDDMMYYYYSeparadorBarra(string data)
        {
            if (String.IsNullOrEmpty(data))
                return "";

            return DateStringToDateTime(data).ToString("dd/MM/yyyy");
        }

        public static string FormataDataHoraDDMMYYYYHHMMSeparadorBarra(string data)
        {
            if (String.IsNullOrEmpty(data))
                return "";

            // "dd/MM/yyyy HH:mm:ss" keeps its time; a plain date shows 00:00.
            if (!IsDateTime(data, out DateTime dataHora))
                dataHora = DateStringToDateTime(data);
            // The " | " is copied literally between date and time, so a time of 14:05 yields
            // "dd/MM/yyyy | 14:05".
            return dataHora.ToString("dd/MM/yyyy | HH:mm");
        }

        public static string FormataDataYYYYMMMDDSeparadorHifen(string data)
        {
            if (String.IsNullOrEmpty(data))
                return "";
            // Rewrites the same day from dd/MM/yyyy into yyyy-MM-dd.
            return DateStringToDateTime(data).ToString("yyyy-MM-dd");
        }

        public static string FormataDataYYYYMMMDDTHHMMSeparadorHifen(DateTime data)
        {
            // The T is copied literally and hours and minutes are joined without a colon, so 14:30
            // becomes "...T1430".
            return data.ToString("yyyy-MM-ddTHHmm");
        }

        /// <summary>
        /// Nullable overload: no value gives an empty string, and the invariant culture keeps the
        /// slash separator whatever the device culture.
        /// </summary>
        public static string FormataDataDDMMYYYYSeparadorBarra(DateTime? data)
        {
            if (!data.HasValue)
                return "";
            return data?.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        public static string FormataDataHoraDDMMYYYYHHMMSeparadorBarra(DateTime? data)
        {
            if (!data.HasValue)
                return "";

            return data?.ToString("dd/MM/yyyy | HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Unlike the other converters this uses ParseExact, so any input not in yyyy-MM-dd,
        /// including null, throws instead of returning a default.
        /// </summary>
        public static string ConverteDataYYYYMMDDParaDDMMYYYYSeparadorBarra(string data)
        {
            return DateTime.ParseExact(data, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// Maps months 1 to 12 to Portuguese quarter ordinals, so 8 gives "terceiro"; 0, 13 or
        /// negative values give an empty string.
        /// </summary>
        public static string GetDescTrimestrePeloMes(int mes)
        {
            if (mes >= 1 && mes <= 3)
            {
                return "primeiro";
            }
            else if (mes >= 4 && mes <= 6)
            {
                return "segundo";
            }
            else if (mes >= 7 && mes <= 9)
            {
                return "terceiro";
            }
            else if (mes >= 10 && mes <= 12)
            {
                return "quarto";
            }
            else
                return "";
        }

        public static string ConverteDDMMYYYY_Para_MMYYYY(string data)
        {
            if (String.IsNullOrEmpty(data))
                return "";

            return DateStringToDateTime(data).ToString("MM/yyyy");
        }

        /// <summary>
        /// A competência of four characters or fewer is the year-only 13th-salary period; longer
        /// ones are read as yyyyMM and named by their month. A null competência throws
        /// NullReferenceException.
        /// </summary>
        public static string converteMesFolha(string competencia)
        {
            if (competencia.Length <= 4)
            {
                return "Décimo Terceiro";
            }
            else
            {
                string mes = MesCompetencia(competencia);
                return converteMesExtenso(mes);
            }
        }

        /// <summary>
        /// Matches only two-digit month text; "1" or any unknown value, including null, falls to
        /// the default and returns "Janeiro".
        /// </summary>
        public static string converteMesExtenso(string mes)
        {
            string mesExtenso = "";

            switch (mes)
            {
                case "01":
                    mesExtenso = "Janeiro";
                    break;
                case "02":
                    mesExtenso = "Fevereiro";
                    break;
                case "03":
                    mesExtenso = "Março";
                    break;
                case "04":
                    mesExtenso = "Abril";
                    break;
                case "05":
                    mesExtenso = "Maio";
                    break;
                case "06":
                    mesExtenso = "Junho";
                    break;
                case "07":
                    mesExtenso = "Julho";
                    break;
                case "08":
                    mesExtenso = "Agosto";
                    break;
                case "09":
                    mesExtenso = "Setembro";
                    break;
                case "10":
                    mesExtenso = "Outubro";
                    break;
                case "11":
                    mesExtenso = "Novembro";
                    break;
                case "12":
                    mesExtenso = "Dezembro";
                    break;
                default:
                    mesExtenso = "Janeiro";
                    break;
            }

            return mesExtenso;
        }

        /// <summary>
        /// Reads the fifth and sixth characters of yyyyMM; a value of exactly five characters makes
        /// Substring throw ArgumentOutOfRangeException. A four-character year returns null, which
        /// the stepping methods below use to recognise the 13th period.
        /// </summary>
        public static string MesCompetencia(string competencia)
        {
            if (competencia.Length > 4)
                return UtilFormatacao.ZerosEsquerda(competencia.Substring(4, 2), 2);

            return null;
        }

        /// <summary>
        /// Steps through November, the year-only 13th period, December, then January: Y11 gives Y,
        /// Y gives Y12, Y12 gives (Y+1)01, and Y05 gives Y06 after passing 6 through ZerosEsquerda
        /// with width 2.
        /// </summary>
        public static string ProximaCompetencia(string competenciaAtual)
        {
            // Runs outside the try, as does MesCompetencia, so a string under four characters, a
            // five-character one or a null throws to the caller; only failures inside the try,
            // such as a non-numeric year or month, become a null result.
            string anoCompetencia = competenciaAtual.Substring(0, 4);
            string mesCompetencia = MesCompetencia(competenciaAtual);

            try
            {
                if (mesCompetencia == null) // apenas Ano
                {
                    return anoCompetencia + "12";
                }
                else if (mesCompetencia == "11")
                {
                    return anoCompetencia;
                }
                else if (mesCompetencia == "12")
                {
                    int anoInt = Convert.ToInt32(anoCompetencia);
                    return Convert.ToString(anoInt + 1) + "01";
                }
                else // Qualquer Mês
                {
                    return anoCompetencia + UtilFormatacao.ZerosEsquerda(Convert.ToString(Convert.ToInt32(mesCompetencia) + 1), 2);
                }
            }
            catch (Exception e)
            {
                return null;
            }

        }

        /// <summary>
        /// Mirrors ProximaCompetencia: Y12 gives Y, Y gives Y11 and Y01 gives (Y-1)12, so for
        /// well-formed input stepping forward and then back returns the starting competência. Input
        /// that is too short throws before the try, as above.
        /// </summary>
        public static string CompetenciaAnterior(string competenciaAtual)
        {
            string anoCompetencia = competenciaAtual.Substring(0, 4);
            string mesCompetencia = MesCompetencia(competenciaAtual);

            try
            {
                if (mesCompetencia == null) // apenas Ano
                {
                    return anoCompetencia + "11";
                }
                else if (mesCompetencia == "12")
                {
                    return anoCompetencia;
                }
                else if (mesCompetencia == "01")
                {
                    int anoInt = Convert.ToInt32(anoCompetencia);
                    return Convert.ToString(anoInt - 1) + "12";
                }
                else // Qualquer Mês
                {
                    return anoCompetencia + UtilFormatacao.ZerosEsquerda(Convert.ToString(Convert.ToInt32(mesCompetencia) - 1), 2);
                }
            }
            catch (Exception e)
            {
                return null;
            }

        }
    }
}

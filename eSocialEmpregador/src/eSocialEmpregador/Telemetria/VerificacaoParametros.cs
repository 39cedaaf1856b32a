/*
 * Holds one public static Stopwatch shared across the process; it is null until something assigns
 * it.
 */
using System.Diagnostics;

namespace eSocialEmpregador.Telemetria
{
    public static class VerificacaoParametros
    {
        public static Stopwatch stopwatch;
    }
}

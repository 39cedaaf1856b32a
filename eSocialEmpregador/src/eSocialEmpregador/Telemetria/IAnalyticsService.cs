/*
 * Analytics sink: sends named events with zero, one or many string parameters, logs error texts
 * and exceptions, and can raise a test error.
 */
using System;
using System.Collections.Generic;

namespace eSocialEmpregador.Telemetria
{
    public interface IAnalyticsService
    {
        void SendEvent(string eventId);
        void SendEvent(string eventId, string paramName, string value);
        void SendEvent(string eventId, IDictionary<string, string> parameters);
        void LogErro(string msg);
        void LogException(Exception exception);
        void GerarErroParaTeste();
    }
}

using System;
using MELDARIA.CommonLib.Diagnostics.Tracing;
using MELDARIA.CommonLib.Linq;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Error log of the WPF parts. Writes through CommonLib's <see cref="LogTrace"/>, so the
    /// records go to the trace source named after this assembly ("WPFHelper").
    /// </summary>
    public static class LoggingHelper
    {
        public static void ErrorLog(Exception e)
        {
            if (e == null) return;

            LogTrace.Error(e.ToTraceText());
        }
    }
}

/*
 * Writes trace events through System.Diagnostics TraceSource objects, one per key derived from the
 * calling assembly, so each assembly's output follows the source configured under that name.
 * Public logging members compute the key with Assembly.GetCallingAssembly and pass it, with an
 * event id and an event type, to TraceData. TraceData looks up or creates the source in the shared
 * _sources cache, then writes and flushes under _syncRoot. If writing fails, the failure and the
 * event's content are formatted and sent to the global Trace listeners instead. Flush and Close
 * walk every cached source, so they reach only sources that an earlier call created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using MELDARIA.CommonLib.Configuration;
using MELDARIA.CommonLib.Linq;
using MELDARIA.CommonLib.Reflection;

namespace MELDARIA.CommonLib.Diagnostics.Tracing
{
    /// <summary>
    /// デフォルトの <see cref="TraceListener"/> による出力物のファイル名は、拡張子に応じて
    /// 以下のように自動的に付加される。
    /// <list type="">
    ///   <item><term>無し</term><description>＋ .log</description></item>
    ///   <item><term>.log</term><description>なし</description></item>
    ///   <item><term>.tmp</term><description>なし</description></item>
    ///   <item><term>.bak</term><description>なし</description></item>
    ///   <item><term>.svclog</term><description>なし</description></item>
    ///   <item><term>.txt</term><description>なし</description></item>
    ///   <item><term>その他</term><description>＋ .txt</description></item>
    /// </list>
    /// </summary>
    public static class LogTrace
    {
        /// <summary>
        /// This is the event id used by the overloads without an id argument and by the method
        /// start, fail and return traces.
        /// </summary>
        private const int
            ID = 0;

        /// <summary>
        /// Guards _sources and serializes every write. Monitor locks are reentrant, so
        /// GetOrCreateTraceObject can take this lock again while TraceData already holds it.
        /// </summary>
        private static readonly object
            _syncRoot = new object();

        /// <summary>
        /// Entries are added here but never removed, and Close leaves closed sources in place.
        /// </summary>
        private static readonly Dictionary<string, TraceSource>
            _sources = new Dictionary<string, TraceSource>();

        /// <summary>
        /// Returns a snapshot of the listeners of the requested type on the caller's source,
        /// creating that source if needed. Listeners added to or removed from the source later do
        /// not appear in the returned collection.
        /// </summary>
        public static ReadOnlyCollection<TTraceListener> GetTraceListeners<TTraceListener>() where TTraceListener : TraceListener
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            var ts = GetOrCreateTraceObject(key);
            Trace.Assert(ts != null);

            var collection = ts.Listeners
                .OfType<TTraceListener>()
                .Where(listener => listener != null)
                .ToArray();

            return new ReadOnlyCollection<TTraceListener>(collection);
        }

        /// <summary>
        /// このメソッドを直接呼んでも何も起きない。
        /// コンパイラシンボル「TRACE」が定義されている場合に有効になる条件付メソッドである。
        /// </summary>
        [Conditional("TRACE")]
        public static void MethodStart()
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            // MethodHelper.GetMethod(1) is called directly in each of MethodStart, MethodFail and
            // MethodReturn, so the call depth is the same in all three. The result is rendered by
            // TraceUtility.GetMethodTraceText and logged as a Verbose event with id 0.
            var method = MethodHelper.GetMethod(1);
            TraceMethod(key, method, MethodTraceType.Start);
        }

        /// <summary>
        /// このメソッドを直接呼んでも何も起きない。
        /// コンパイラシンボル「TRACE」が定義されている場合に有効になる条件付メソッドである。
        /// </summary>
        [Conditional("TRACE")]
        public static void MethodFail()
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            var method = MethodHelper.GetMethod(1);
            TraceMethod(key, method, MethodTraceType.Fail);
        }

        /// <summary>
        /// このメソッドを直接呼んでも何も起きない。
        /// コンパイラシンボル「TRACE」が定義されている場合に有効になる条件付メソッドである。
        /// </summary>
        [Conditional("TRACE")]
        public static void MethodReturn()
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            var method = MethodHelper.GetMethod(1);
            TraceMethod(key, method, MethodTraceType.Return);
        }

        /// <summary>
        /// As with every level method here, calls are removed from the calling code unless TRACE is
        /// defined where the call is compiled. An empty traceData produces nothing, because
        /// TraceData returns early.
        /// </summary>
        [Conditional("TRACE")]
        public static void Verbose(params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, ID, TraceEventType.Verbose, traceData);
        }

        [Conditional("TRACE")]
        public static void Verbose(int id, params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, id, TraceEventType.Verbose, traceData);
        }

        [Conditional("TRACE")]
        public static void Information(params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, ID, TraceEventType.Information, traceData);
        }

        [Conditional("TRACE")]
        public static void Information(int id, params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, id, TraceEventType.Information, traceData);
        }

        [Conditional("TRACE")]
        public static void Warning(params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, ID, TraceEventType.Warning, traceData);
        }

        [Conditional("TRACE")]
        public static void Warning(int id, params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, id, TraceEventType.Warning, traceData);
        }

        [Conditional("TRACE")]
        public static void Error(params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, ID, TraceEventType.Error, traceData);
        }

        [Conditional("TRACE")]
        public static void Error(int id, params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, id, TraceEventType.Error, traceData);
        }

        [Conditional("TRACE")]
        public static void Critical(params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, ID, TraceEventType.Critical, traceData);
        }

        [Conditional("TRACE")]
        public static void Critical(int id, params object[] traceData)
        {
            var key = Assembly.GetCallingAssembly().GetFileName();
            TraceData(key, id, TraceEventType.Critical, traceData);
        }

        /// <summary>
        /// Flush keeps every cached source open, while Close also closes each one. Both hold
        /// _syncRoot, so they wait for any write in progress.
        /// </summary>
        public static void Flush()
        {
            Commit(false);
        }

        public static void Close()
        {
            Commit(true);
        }

        /// <summary>
        /// A blank key or an empty traceData ends the call silently. Getting the source, writing
        /// and flushing all happen inside one lock, so events from different threads reach the
        /// listeners one at a time.
        /// </summary>
        private static void TraceData(string key, int id, TraceEventType eventType, params object[] traceData)
        {
            if (string.IsNullOrWhiteSpace(key)) return;
            if (traceData == null || traceData.Length == 0) return;

            TraceSource ts;

            lock (_syncRoot)
            {
                ts = GetOrCreateTraceObject(key);

                try
                {
                    ts.TraceData(eventType, id, traceData);
                    ts.Flush();
                }
                catch (Exception exception)
                {
                    // A failure while writing is not rethrown. Instead a block is built holding
                    // the exception text, then the id, the event type and each non-null data item,
                    // indented four spaces per level. For example, [ID] is followed on the next
                    // line by 0 with eight leading spaces.
                    var message = string.Format("[{0}] トレース出力で例外が発生しました。", typeof (LogTrace).Name);

                    var message2 = new StringBuilder();
                    message2.AppendLine(message)
                            .AppendLine(exception.ToTraceText())
                            .AppendLine("# トレース出力の内容")
                            .AppendLine("{")
                            .Append(' ', 4).AppendLine("[ID]")
                            .Append(' ', 4).Append(' ', 4).AppendLine(id.ToString())
                            .Append(' ', 4).AppendLine("[TraceEventType]")
                            .Append(' ', 4).Append(' ', 4).AppendLine(eventType.ToString())
                            .Append(' ', 4).AppendLine("[Data]");
                    foreach (var data in traceData)
                    {
                        if (data == null) continue;

                        var dataText = data is Exception
                                           ? (data as Exception).ToTraceText()
                                           : data.ToString();
                        message2.Append(' ', 4).Append(' ', 4).AppendLine(dataText);
                    }
                    message2.AppendLine("}");

                    // The report goes to the global Trace listeners under the source's name rather
                    // than back through the source that just failed.
                    TraceError(ts.Name, message2.ToString());
                }
            }
        }

        /// <summary>
        /// Formats one line holding the timestamp to milliseconds, the source, Error, the thread
        /// id, id 0 and the text. It writes that line to the Trace listeners, then flushes and
        /// closes them. Any exception here is swallowed, so reporting a failure never throws to the
        /// logging caller.
        /// </summary>
        private static void TraceError(string source, string text)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(text)) return;

                var buffer = string.Format("{0}, {1}, {2}, Thread={3}, ID={4} : {5}"
                                      , DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff")
                                      , source
                                      , TraceEventType.Error.ToString()
                                      , TraceUtility.GetThreadId()
                                      , ID.ToString()
                                      , text
                    );

                Trace.WriteLine(buffer);
                Trace.Flush();
                Trace.Close();
            }
            catch
            { }
        }

        private static void TraceMethod(string key, MethodBase mb, MethodTraceType type)
        {
            var text = TraceUtility.GetMethodTraceText(mb, type);
            TraceData(key, ID, TraceEventType.Verbose, text);
        }

        /// <summary>
        /// Returns the cached source for the key or creates one. A new TraceSource takes its switch
        /// and listeners from the system.diagnostics configuration entry with the same name. For
        /// example, repeated calls from one assembly share a single source, while calls from two
        /// assemblies create two entries.
        /// </summary>
        private static TraceSource GetOrCreateTraceObject(string key)
        {
            TraceSource ts = null;

            lock (_syncRoot)
            {
                if (_sources.ContainsKey(key))
                {
                    ts = _sources[key];
                }
                else
                {
                    ts = new TraceSource(key);
                    _sources[key] = ts;
                }
            }

            Trace.Assert(ts != null);

            return ts;
        }

        /// <summary>
        /// When isClose is false, each source is only flushed. When it is true, each source's
        /// listeners are also closed, yet the sources stay in _sources, so later events still go to
        /// these same objects.
        /// </summary>
        private static void Commit(bool isClose)
        {
            lock(_syncRoot)
            {
                foreach (var ts in _sources.Values)
                {
                    Trace.Assert(ts != null);
                    
                    ts.Flush();

                    if (isClose)
                    {
                        ts.Close();
                    }
                }
            }
        }
    }
}

/*
 * Tests for the shared logging, member-name, task-scheduling and service-proxy helpers. The
 * logging tests point the one per-day file listener at a fresh temp directory, write through
 * LogTrace, then read that day's file back while the listener may still hold it open. The
 * scheduler test runs five tasks through a scheduler limited to one and records both the peak
 * concurrency and the order they finish. The proxy test disposes a wrapper around a fake channel
 * that only records whether Close or Abort was called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using MELDARIA.CommonLib.Diagnostics.Tracing;
using MELDARIA.CommonLib.Diagnostics.Tracing.Listeners;
using MELDARIA.CommonLib.Linq;
using MELDARIA.CommonLib.Threading.Tasks;
using MELDARIA.WcfLib;
using Xunit;

namespace ALControl.Tests
{
    // CommonLib and WcfLib. The trace source "ALControl.Tests" gets the per-day file
    // listener from App.config, as the program's App.config does.
    // D2KCommand holds only WPF RoutedCommands, which Mono cannot load: no test.
    [Collection("LogTrace")]
    public class CommonLibTests
    {
        static string ReadShared(string path)
        {
            // FileShare.ReadWrite lets this read open the file while the listener still has it
            // open for writing; a plain read share could fail with a sharing violation.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        static string MoveLogTo(string name)
        {
            // What ALControl's AppUtility.ChangeLogFilePath does with the configured listener.
            var dir = Path.Combine(Path.GetTempPath(), name + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var listener = LogTrace.GetTraceListeners<EachDayFileTraceListener>().Single();
            listener.BaseFilePath = Path.Combine(dir, "Exception.log");
            // Derived from the base path: dir\Exception.log becomes dir\Exception_ plus today's
            // yyyyMMdd plus .log, so the test relies on the date not changing before the write.
            return Path.Combine(dir, "Exception_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        [Fact]
        public void ErrorTraceReachesTheDayFile()
        {
            var file = MoveLogTo("base-log");

            LogTrace.Error(new InvalidOperationException("speaker lost").ToTraceText());

            Assert.Contains("speaker lost", ReadShared(file));
        }

        [Fact]
        public void MethodStartNamesTheCallingMethod()
        {
            var file = MoveLogTo("base-method");

            LogTrace.MethodStart();

            // Expects the trace line to carry the caller's full type name joined to its method
            // name by a dot.
            Assert.Contains(typeof(CommonLibTests).FullName + ".MethodStartNamesTheCallingMethod", ReadShared(file));
        }

        [Fact]
        public void GetMemberNameGivesThePropertyName()
        {
            var text = "abc";

            Assert.Equal("Length", LinqUtility.GetMemberName(() => text.Length));
        }

        [Fact]
        public async Task SchedulerOfOneRunsTasksOneAtATimeInOrder()
        {
            var factory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(1));
            var order = new List<int>();
            var running = 0;
            var maxRunning = 0;

            var tasks = Enumerable.Range(0, 5).Select(i => factory.StartNew(() =>
            {
                // Interlocked.Increment returns the new count of running tasks, and maxRunning
                // keeps the highest seen; any overlap would push it to 2 or more.
                maxRunning = Math.Max(maxRunning, Interlocked.Increment(ref running));
                // The sleep keeps each task running long enough that a second concurrent task
                // would be counted.
                Thread.Sleep(10);
                // order is a plain List, so these unguarded adds rely on tasks running one at a
                // time.
                order.Add(i);
                Interlocked.Decrement(ref running);
            })).ToArray();
            await Task.WhenAll(tasks);

            Assert.Equal(1, maxRunning);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, order);
        }

        /// <summary>
        /// Only Close and Abort leave a trace; the async Begin methods throw NotSupportedException
        /// and event handlers are discarded.
        /// </summary>
        class FakeChannel : ICommunicationObject
        {
            public CommunicationState State { get; set; }
            public bool Closed, Aborted;

            public void Close() { Closed = true; }
            public void Abort() { Aborted = true; }
            public void Close(TimeSpan timeout) { Close(); }
            public void Open() { }
            public void Open(TimeSpan timeout) { }
            public IAsyncResult BeginClose(AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public IAsyncResult BeginClose(TimeSpan timeout, AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public void EndClose(IAsyncResult result) { }
            public IAsyncResult BeginOpen(AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public IAsyncResult BeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public void EndOpen(IAsyncResult result) { }
            event EventHandler ICommunicationObject.Closed { add { } remove { } }
            event EventHandler ICommunicationObject.Closing { add { } remove { } }
            event EventHandler ICommunicationObject.Faulted { add { } remove { } }
            event EventHandler ICommunicationObject.Opened { add { } remove { } }
            event EventHandler ICommunicationObject.Opening { add { } remove { } }
        }

        /// <summary>
        /// Each row pairs a channel state with the expected outcome: Opened should be closed and
        /// not aborted, Faulted aborted and not closed.
        /// </summary>
        [Theory]
        [InlineData(CommunicationState.Opened, true, false)]
        [InlineData(CommunicationState.Faulted, false, true)]
        public void ProxyWrapperClosesOrAbortsOnDispose(CommunicationState state, bool closed, bool aborted)
        {
            var channel = new FakeChannel { State = state };

            new ServiceProxyWrapper<FakeChannel>(channel).Dispose();

            Assert.Equal(closed, channel.Closed);
            Assert.Equal(aborted, channel.Aborted);
        }
    }
}

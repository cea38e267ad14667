/*
 * Checks the plug-in's entry point and the Iiko Serilog sink against a fake host: the test class
 * itself implements the host's log, operation service, terminal and restaurant, and each instance
 * installs itself in PluginContext, so every host call lands in this object's list. xUnit builds a
 * new instance for each test, so each test starts with an empty list and no terminal error.
 * Because PluginContext is static, the tests rely on xUnit running the tests of one class one at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    // Plays iikoFront behind the licence check: the host's log, terminal and restaurant.
    public class EntryPointTests : ILog, IOperationService, ITerminal, IRestaurant
    {
        /// <summary>
        /// Each ILog call appends one entry (method name, message, exception or null), in call
        /// order.
        /// </summary>
        private readonly List<(string, string, Exception)> log = new List<(string, string, Exception)>();
        /// <summary>
        /// When set, GetHostTerminal throws this instead of returning the terminal, which makes
        /// loading fail.
        /// </summary>
        private Exception terminalError;

        public EntryPointTests()
        {
            PluginContext.Log = this;
            PluginContext.Operations = this;
        }

        public Guid Id => Guid.Empty;
        public string Name => "Front";
        public string DepartmentCode => "7";
        void ILog.Error(string message) => log.Add(("Error", message, null));
        void ILog.Error(string message, Exception exception) => log.Add(("Error", message, exception));
        void ILog.Info(string message) => log.Add(("Info", message, null));
        void ILog.Warn(string message) => log.Add(("Warn", message, null));
        public ITerminal GetHostTerminal() => terminalError == null ? this : throw terminalError;
        public IRestaurant GetHostRestaurant() => this;

        [Fact]
        public void LoadRunsSailPlayThenWarnsOfStart()
        {
            new EntryPoint();

            // Only the last two entries are compared, since loading may log other lines first;
            // Serilog quotes string values when it renders a message, hence the escaped quotes.
            Assert.Equal(new[]
            {
                ("Info", "SailPlay plug-in of \"iiko-sailplay\" \"5.13.3\" (\"dev\") is running", (Exception)null),
                ("Warn", "Start project:\"iiko-sailplay\", version:\"5.13.3\", env:\"dev\"", null),
            }, log.Skip(log.Count - 2));
        }

        [Fact]
        public void UnloadStopsSailPlayThenLogsPluginStopped()
        {
            var entryPoint = new EntryPoint();
            // Drops what loading logged, so the assertion covers only what Dispose writes.
            log.Clear();

            entryPoint.Dispose();

            Assert.Equal(new[] { ("Info", "SailPlay plug-in stopped", (Exception)null), ("Info", "Plugin stopped.", null) }, log);
        }

        [Fact]
        public void LoadThatFailsLogsTheErrorAndReturns()
        {
            terminalError = new InvalidOperationException("No terminal");

            new EntryPoint();

            // Single also proves that nothing else is logged after the terminal lookup throws: the
            // exception's message becomes the error text and the exception is passed along.
            Assert.Equal(("Error", "No terminal", terminalError), log.Single());
        }

        [Fact]
        public void IikoSinkWritesEachLevelToIikoLog()
        {
            var error = new Exception();
            using (var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger())
            {
                logger.Error(error, "a");
                logger.Error("b");
                logger.Information("c");
                logger.Warning("d");
            }

            // Error maps to ILog.Error with or without an exception, Information to Info and
            // Warning to Warn, in the order written.
            Assert.Equal(new[] { ("Error", "a", error), ("Error", "b", null), ("Info", "c", null), ("Warn", "d", null) }, log);
        }
    }
}

/*
 * Checks that a logger subclass writes a trace only once a LogPath value exists under its registry
 * key. The test first clears that value and expects no file, then points it at a fresh folder and
 * expects a single per-process trace file. That file should hold the start arguments of each call
 * and its return value, with a code listed in the registered table shown by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EZSocketLog;
using Microsoft.Win32;
using Xunit;

namespace EZSocketDuo.Tests
{
    public class LoggerTests
    {
        private const string Key = @"SOFTWARE\EZSocketDuoTests\Logger\";

        /// <summary>
        /// Sets registryKeyLog in the constructor so the test key is in place before Initialize is
        /// called.
        /// </summary>
        private class TestLogger : EZSocketLogger
        {
            public TestLogger() { registryKeyLog = Key; }

            public int Work(string host, int port)
            {
                StartMethod(host, port);
                // Logs the port as the return value, so 4 matches the table entry below and 7
                // matches none.
                EndMethod(port);
                return port;
            }
        }

        private static class Codes
        {
            public const int ResultErrorParameter1Invalid = 4;
        }

        [Fact]
        public void WritesStartArgumentsAndNamedReturnOnlyWhenLogPathIsSet()
        {
            string logDir = TestEnv.NewFolder();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
            {
                // Passing false makes the delete a no-op when the value is absent, so the first
                // run does not throw.
                key.DeleteValue("LogPath", false);
            }
            var silent = new TestLogger();
            silent.Initialize();
            silent.Work("srv", 4);
            Assert.Empty(Directory.GetFiles(logDir));

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
            {
                key.SetValue("LogPath", logDir);
            }
            var logger = new TestLogger();
            logger.Initialize();
            logger.CreateReturnCodeTable(typeof(Codes));
            logger.Work("srv", 4);
            logger.Work("srv", 7);

            // Single fails the test if the two calls wrote separate trace files.
            string file = Directory.GetFiles(logDir, "*_Trace.log").Single();
            Assert.StartsWith(System.Diagnostics.Process.GetCurrentProcess().Id + "_", Path.GetFileName(file));
            string[] lines = File.ReadAllLines(file);
            Assert.Contains(lines, l => l.EndsWith("TestLogger.Work( host = srv, port = 4 )"));
            Assert.Contains(lines, l => l.EndsWith("Return ResultErrorParameter1Invalid(4)"));
            // A code missing from the table is logged with an empty name before the parenthesised
            // number.
            Assert.Contains(lines, l => l.EndsWith("Return (7)"));
        }
    }
}

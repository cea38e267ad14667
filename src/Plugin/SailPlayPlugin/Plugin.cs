/*
 * Logs through Serilog's static Log a running message with the project name, release version and
 * release type, and a stopped message; Run does nothing with its subscriptions stack.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlayPlugin
{
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            Log.Information("SailPlay plug-in of {ProjectName} {ReleaseVersion} ({ReleaseType}) is running", projectName, releaseVersion, releaseType);
        }

        public static void Stop()
        {
            Log.Information("SailPlay plug-in stopped");
        }
    }
}

/*
 * Starts and stops the plugin inside the front host. The constructor builds the Serilog logger,
 * which writes to Sentry and to a sink into the host log. It then initializes the plugin context
 * and the view session, and runs the plugin, which pushes its disposables onto a shared stack.
 * Dispose undoes this in reverse: it stops the plugin, disposes each subscription newest first,
 * shuts down the view session and flushes the logger. Exceptions from start-up, and from the stop,
 * dispose and view-session steps, are logged to the host log instead of escaping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;
using Log = Serilog.Log;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// A stack makes Dispose release subscriptions in reverse order of registration; the
        /// plugin's Run call fills it.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            // Any start-up failure is logged and swallowed, so the host still gets a constructed
            // plugin.
            try
            {
                InitializeComponents();
                ViewSession.Initialize();
                SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                // Logged at Warning so it passes the Sentry MinimumEventLevel and is sent as an
                // event, not only as a breadcrumb.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty(nameof(Consts.ProjectName), Consts.ProjectName)
                .Enrich.WithProperty(nameof(Consts.SourceName), Consts.SourceName)
                .Enrich.WithProperty(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion)
                .Enrich.WithProperty(nameof(Consts.ReleaseType), Consts.ReleaseType)
                .WriteTo.Sentry(options =>
                {
                    options.Dsn = Consts.SentryDsn;
                    options.SendDefaultPii = true;
                    options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    options.MaxBreadcrumbs = 100;
                    options.Environment = Consts.ReleaseType;
                    options.Release = Consts.ReleaseVersion;
                    // Information and above become breadcrumbs; only Warning and above are sent to
                    // Sentry as events.
                    options.MinimumBreadcrumbLevel = LogEventLevel.Information;
                    options.MinimumEventLevel = LogEventLevel.Warning;
                    options.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    options.DefaultTags.Add("SourceName", Consts.SourceName);
                    options.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    options.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                    AddIikoTags(options);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Tags each Sentry event with the host terminal and restaurant so reports can be told
        /// apart by site.
        /// </summary>
        private static void AddIikoTags(SentrySerilogOptions options)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal.Name);
            var hostRestaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", hostRestaurant.Name);
            options.DefaultTags.Add("DepartmentCode", hostRestaurant.DepartmentCode);
        }

        public void Dispose()
        {
            // InvalidComObjectException is ignored without logging; any other exception is logged,
            // and shutdown continues.
            try
            {
                SailPlayPlugin.Plugin.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each failure is caught inside the loop, so one bad subscription does not stop the
            // rest from being disposed.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }
            
            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
            
            // After CloseAndFlush Serilog is reset to a silent logger, so the final message goes
            // to the host log directly.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}

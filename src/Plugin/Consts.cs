/*
 * Compile-time constants read by the entry point for its license attribute, log enrichment, Sentry
 * options and the start-up call.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://YOUR_SENTRY_KEY@sentry.vendor.example/15";
        public const string ElkUrl = "https://crm4rest.elk.vendor.example";
        public const string ReleaseVersion = "5.13.3";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        /// <summary>
        /// nameof yields the plugin type's name as a string at compile time.
        /// </summary>
        public const string PluginName = nameof(SailPlayPlugin);
    }
}

// Stand-in for iikoFront, the host: it loads the plug-in named on the command line only when its licence grants
// the plug-in's module. No iiko licence server can be had here, so the licence always refuses.
using System;
using System.Linq;
using System.Reflection;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;

internal static class IikoFront
{
    private static void Main(string[] args)
    {
        var plugin = Assembly.LoadFrom(args[0]).GetTypes().Single(typeof(IFrontPlugin).IsAssignableFrom);
        var module = plugin.GetCustomAttribute<PluginLicenseModuleIdAttribute>().ModuleId;
        Console.WriteLine($"{plugin}: the licence refuses module {module}, the plug-in is not loaded.");
    }
}

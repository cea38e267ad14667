/*
 * Asks the host's operation service, set on Resto.Front.Api.PluginContext, for its restaurant and
 * logs that restaurant's name and department code through Serilog.
 */
using Serilog;

namespace SailPlayPlugin
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            var restaurant = Resto.Front.Api.PluginContext.Operations.GetHostRestaurant();
            Log.Information("SailPlay context for {RestaurantName} ({DepartmentCode})", restaurant.Name, restaurant.DepartmentCode);
        }
    }
}

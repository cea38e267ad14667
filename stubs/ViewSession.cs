// Stand-in for Awesome.Iiko.ViewSession, which shows the plug-in's screens inside iikoFront; no iikoFront runs here.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}

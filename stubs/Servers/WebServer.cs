// Stand-in for the game's web server (HTTP on 127.0.0.1): answers each request from what was sent
// and what it holds.
namespace Servers
{
    public static partial class WebServer
    {
        public static void Start(int port)
        {
        }
    }
}

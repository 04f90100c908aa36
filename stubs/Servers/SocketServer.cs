// Stand-in for the game's socket servers (TCP on 127.0.0.1, one JSON text per line each way).
namespace Servers
{
    public static partial class SocketServer
    {
        public static void Start(int port)
        {
        }
    }
}

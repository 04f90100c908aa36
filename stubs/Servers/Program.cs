// Stand-in for the game's servers, which are not here: the web server (HTTP) and the socket
// servers (rooms, tables, lobby, messages), on 127.0.0.1 only, holding their data in memory.
//   dotnet run --project stubs/Servers [-- --http 8765 --socket 8766]
using System;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public const int HttpPort = 8765;
        public const int SocketPort = 8766;

        public static int Main(string[] args)
        {
            int http = HttpPort, socket = SocketPort;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--http") http = int.Parse(args[++i]);
                else if (args[i] == "--socket") socket = int.Parse(args[++i]);
            }
            StartAll(http, socket);
            Console.WriteLine("servers on 127.0.0.1: http " + http + ", socket " + socket);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // Starts each server once (tests call it too).
        public static void StartAll(int http = HttpPort, int socket = SocketPort)
        {
            WebServer.Start(http);
            WebServer.ListenAlso(WebServer.GameServicePort);
            SocketServer.Start(socket);
        }
    }
}

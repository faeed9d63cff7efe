// STAND-IN (content server replacement): the exe. mono bin/ContentServer.exe <port> [dataDir]
using System;
using System.Threading;

namespace ContentServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono ContentServer.exe <port> [dataDir]");
                return 1;
            }

            Server server = new Server(args.Length > 1 ? args[1] : null);
            server.Log = Console.Out;
            server.Start(port);
            Console.WriteLine("ContentServer listening on {0}/ (data: {1})", server.BaseUrl, server.DataDir);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

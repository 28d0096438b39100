// ScaleServer: stand-in for the ProjectBalance31 back-end server (see README). Args: [port (18019)] [data file (ScaleServer.db)].
using System;
using System.IO;
using System.Threading;

namespace ScaleServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18019;
            string dataFile = args.Length > 1 ? args[1] : "ScaleServer.db";
            Console.WriteLine("ScaleServer: a stand-in for the ProjectBalance31 back-end server, for tests and trials only.");
            Console.WriteLine("It keeps companies, users, devices, records and payments in SQLite; no payment is ever made.");
            new Server(port, dataFile).Start();
            Console.WriteLine("Listening on http://127.0.0.1:{0}/ , data file {1} (Ctrl+C stops it).", port, Path.GetFullPath(dataFile));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

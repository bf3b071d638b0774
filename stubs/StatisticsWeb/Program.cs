// Starts the stand-in for SyvoNia's statistics and skin server (see StatisticsServer.cs).
using System;
using System.IO;
using System.Threading;

namespace StatisticsWeb
{
    public static class Program
    {
        /// <summary>
        /// StatisticsWeb.exe [port, 8081] [data folder, data beside the program]
        /// </summary>
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "8081";
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            StatisticsServer server = new StatisticsServer("http://127.0.0.1:" + port + "/", data);
            server.Start();
            Console.WriteLine("StatisticsWeb: http://127.0.0.1:" + port + "/SyvoniaWSDL.asmx, data in " + data);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

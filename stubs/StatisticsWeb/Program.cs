// Starts the stand-in for SyvoNia's statistics and skin server (see StatisticsServer.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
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
            List<string> prefixes = new List<string> { "http://127.0.0.1:" + port + "/" };
            // The browser asks skins.example for the skin images; a hosts entry points it here.
            if (PointsHere("skins.example"))
                prefixes.Add("http://skins.example:" + port + "/");
            StatisticsServer server = new StatisticsServer(data, prefixes.ToArray());
            server.Start();
            Console.WriteLine("StatisticsWeb: " + string.Join(", ", prefixes) + ", data in " + data);
            Thread.Sleep(Timeout.Infinite);
        }

        private static bool PointsHere(string host)
        {
            try
            {
                return Dns.GetHostAddresses(host).Any(IPAddress.IsLoopback);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

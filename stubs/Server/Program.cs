// Stand-in for the back-end web service: starts it on 127.0.0.1 until Enter is pressed.
// Usage: dotnet run --project stubs/Server [port] (default 5080, the app's default server).
using System;
using System.Threading.Tasks;

namespace BackEndServer
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            await using (BackEndServer server = await BackEndServer.StartAsync(port))
            {
                Console.WriteLine("Back-end stand-in at {0} (set up products and accounts with POST {0}admin/products and {0}admin/accounts).", server.BaseUrl);
                Console.WriteLine("Press Enter to stop.");
                // With no console input (started in the background) it runs until the process is stopped.
                if (Console.ReadLine() == null)
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            return 0;
        }
    }
}

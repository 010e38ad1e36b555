// The host example: starts the app and reads typed commands (see AppHost.Help).

using System;

namespace Renmevik.Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			using (var host = new AppHost(Console.Out))
			{
				try
				{
					host.Start();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("host: the app did not start: " + (e.InnerException ?? e).Message);
					return 1;
				}
				Console.Out.WriteLine(host.Execute("screens"));
				Console.Out.WriteLine("Type 'help' for the commands.");
				string line;
				while ((line = Console.In.ReadLine()) != null)
				{
					line = line.Trim();
					if (line == "quit" || line == "exit")
						break;
					if (line.Length == 0)
						continue;
					Console.Out.WriteLine(host.Execute(line));
				}
			}
			// As Android ends the app's process: the app's own threads (a player's) end with it.
			Environment.Exit(0);
			return 0;
		}
	}
}

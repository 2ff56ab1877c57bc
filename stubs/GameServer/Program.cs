// Stand-in for the game server: the console entry. `dotnet run --project stubs/GameServer -- 5080 [seedDir]` listens on
// 127.0.0.1:5080 until Enter or Ctrl+C; typed on its console, `clock <hours>` (0.5: half an hour) sets the world's clock forward and the operator's
// `endofservice` ends the service, `maintenance <title> <message>` sends an emergency maintenance notice. Not the real server.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 5080;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: GameServer [port] [seedDir]");
				return 2;
			}
			using (var server = StandInServer.Start(port, args.Length > 1 ? args[1] : null))
			{
				server.Log = Console.WriteLine;
				Console.WriteLine("game-server stand-in on http://127.0.0.1:" + port + "/ (`clock <hours>`, `endofservice`, `maintenance <title> <message>`; Enter or Ctrl+C ends it)");
				var quit = new ManualResetEventSlim();
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
				new Thread(() =>
				{
					try
					{
						// `clock <hours>` typed here sets the world's clock forward, `endofservice` and `maintenance <title> <message>` are the
						// operator's; any other line ends the server
						string line;
						while ((line = Console.ReadLine()) != null && (line.StartsWith("clock ") || line == "endofservice" || line.StartsWith("maintenance ")))
						{
							var words = line.Split(' ', 3);
							if (words[0] == "clock")
							{
								if (double.TryParse(line.Substring(6), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double hours)) World.MoveClock(hours);
								Console.WriteLine(hours != 0 ? "the world's clock: " + DateTimeOffset.FromUnixTimeSeconds((long)World.Now).ToOffset(TimeSpan.FromHours(9)).ToString("yyyy-MM-dd HH:mm") + " JST" : "usage: clock <hours>");
							}
							else if (words[0] == "endofservice") { server.World.EndService(); Console.WriteLine("the service has ended"); }
							else if (words.Length == 3) { server.World.AnnounceMaintenance(words[1], words[2]); Console.WriteLine("maintenance notice " + server.World.Maintenance.Id + ": " + words[1]); }
							else Console.WriteLine("usage: maintenance <title> <message>");
						}
						if (line != null) quit.Set();
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
				quit.Wait();
			}
			return 0;
		}
	}
}

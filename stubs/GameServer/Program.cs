// Stand-in for the game server: the console entry. `dotnet run --project stubs/GameServer -- 5080 [seedDir]` listens on
// 127.0.0.1:5080 until Enter or Ctrl+C; `clock <hours>` typed on its console sets the world's clock forward, `apply <playerId>` has
// another player of the world (not a friend) apply to be the player's friend. Not the real server.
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
				Console.WriteLine("game-server stand-in on http://127.0.0.1:" + port + "/ (`clock <hours>` sets the world's clock forward, `apply <playerId>` makes a friend request; Enter or Ctrl+C ends it)");
				var quit = new ManualResetEventSlim();
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
				new Thread(() =>
				{
					try
					{
						// `clock <hours>` typed here sets the world's clock forward, `apply <playerId>` makes a friend request; any other line ends the server
						string line;
						while ((line = Console.ReadLine()) != null && (line.StartsWith("clock ") || line.StartsWith("apply ")))
						{
							if (line.StartsWith("apply "))
							{
								var f = int.TryParse(line.Substring(6), out int id) ? server.ApplyToMe(id) : null;
								Console.WriteLine(f != null ? f.OwnerName + " (" + id + ") applies to be a friend" : "usage: apply <playerId of a player not a friend>");
								continue;
							}
							if (int.TryParse(line.Substring(6), out int hours)) World.MoveClock(hours);
							Console.WriteLine(hours != 0 ? "the world's clock: " + DateTimeOffset.FromUnixTimeSeconds((long)World.Now).ToOffset(TimeSpan.FromHours(9)).ToString("yyyy-MM-dd HH:mm") + " JST" : "usage: clock <hours>");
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

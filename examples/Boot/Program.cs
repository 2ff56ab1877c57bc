// examples/Boot: starts the game client on the engine stand-in against the game-server stand-in.
// Usage: dotnet run --project examples/Boot -- [port]   (the game-server stand-in listens on 127.0.0.1:port, default 5080)
// Then on standard input: `tap <GameObject name> <method>`, `screen`, `frames <n>`, `quit`.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5080");
		BootScene.MapHosts("127.0.0.1:" + port);
		BootScene.Build();
		EngineLoop.RunUntil(() => YTSApp.IsReady && YTSScreenNavigator.SharedInstance != null && YTSScreenNavigator.SharedInstance.NowScene != PELDETRO.YTSScene.None, 3000);
		EngineLoop.RunFrames(60);
		Console.WriteLine("booted: " + (YTSScreenNavigator.SharedInstance != null ? YTSScreenNavigator.SharedInstance.NowScene.ToString() : "no screen"));

		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0])
			{
			case "quit":
				return 0;
			case "screen":
				Console.WriteLine(EngineLoop.DumpScreen());
				break;
			case "frames":
				EngineLoop.RunFrames(words.Length > 1 ? int.Parse(words[1]) : 30);
				break;
			case "tap":
				var go = words.Length > 2 ? GameObject.Find(words[1]) : null;
				if (go == null) { Console.WriteLine("no such object"); break; }
				go.SendMessage(words[2], SendMessageOptions.DontRequireReceiver);
				EngineLoop.RunFrames(90);
				Console.WriteLine("tapped " + words[1] + "." + words[2]);
				break;
			default:
				Console.WriteLine("commands: tap <GameObject> <method> | screen | frames <n> | quit");
				break;
			}
		}
		return 0;
	}
}

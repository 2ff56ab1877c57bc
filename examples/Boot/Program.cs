// examples/Boot: starts the game client on the engine stand-in against the game-server stand-in.
// Usage: dotnet run --project examples/Boot -- [port]   (the game-server stand-in listens on 127.0.0.1:port, default 5080)
// Then on standard input: `tap <object> <method>`, `type <object> <text>`, `drag <object> <dx> <dy>`, `pause`, `resume`,
// `back`, `screen`, `frames <n>`, `quit`. An <object> is a name or path, with `[text]` or `#n` to pick one of several.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	const string Help = "commands: tap <object> <method> | type <object> <text> | drag <object> <dx> <dy> | pause | resume | back | screen | frames <n> | quit\n"
		+ "  <object>: a name or path, with [text] for the one that shows that text, or #n for the n-th";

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
			var words = Words(line);
			if (words.Count == 0) continue;
			string result;
			switch (words[0])
			{
			case "quit":
				return 0;
			case "screen":
				Console.WriteLine(EngineLoop.DumpScreen());
				continue;
			case "frames":
				EngineLoop.RunFrames(words.Count > 1 ? int.Parse(words[1]) : 30);
				continue;
			case "tap":
				if (words.Count < 3) goto default;
				result = UserInput.Tap(words[1], words[2]) ? "tapped " + words[1] + "." + words[2]
					: UserInput.Find(words[1]) == null ? "no such object" : words[1] + " can't be tapped now";
				break;
			case "type":
				if (words.Count < 2) goto default;
				string text = string.Join(" ", words.GetRange(2, words.Count - 2)).Replace("\\b", "\b");	// \b deletes a character
				result = UserInput.Type(words[1], text) ? "typed into " + words[1] : "no input field at " + words[1];
				break;
			case "drag":
				if (words.Count < 4) goto default;
				result = UserInput.Drag(words[1], float.Parse(words[2]), float.Parse(words[3])) ? "dragged " + words[1] : "nothing to drag at " + words[1];
				break;
			case "pause":
				UserInput.Pause(true);
				result = "the app went to the background";
				break;
			case "resume":
				UserInput.Pause(false);
				result = "the app came back";
				break;
			case "back":
				UserInput.Back();
				result = "pressed back";
				break;
			default:
				Console.WriteLine(Help);
				continue;
			}
			EngineLoop.RunFrames(90);
			Console.WriteLine(result);
		}
		return 0;
	}

	/// <summary>The line's words; a [text] keeps its spaces.</summary>
	static List<string> Words(string line)
	{
		var words = new List<string>();
		int depth = 0;
		var word = new System.Text.StringBuilder();
		foreach (char c in line.Trim())
		{
			if (c == '[') depth++;
			else if (c == ']' && depth > 0) depth--;
			if (c == ' ' && depth == 0)
			{
				if (word.Length > 0) words.Add(word.ToString());
				word.Clear();
			}
			else word.Append(c);
		}
		if (word.Length > 0) words.Add(word.ToString());
		return words;
	}
}

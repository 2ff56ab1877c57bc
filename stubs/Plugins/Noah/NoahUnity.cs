// Stand-in for the Noah SDK's Unity binding (NoahUnity.Noah): written from the calls in src/ (YTSNotification); not the
// SDK's code. The SDK gives each device an ID of its own: made once, kept in a file under the app's data folder.
using System;
using System.IO;
using UnityEngine;

namespace NoahUnity
{
	public class Noah
	{
		static Noah instance;

		public static Noah Instance { get { return instance ?? (instance = new Noah()); } }

		/// <summary>This device's Noah ID (made on the first call, then the same on every start).</summary>
		public string GetNoahID()
		{
			var file = Path.Combine(Application.persistentDataPath, "noah_id");
			if (File.Exists(file)) return File.ReadAllText(file);
			var id = Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, id);
			return id;
		}
	}
}

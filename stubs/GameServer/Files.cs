// Stand-in for the game server's file hosts (the boot's version file, the CDN's data files): each file in the layout that the
// client's reader in src/ accepts (VersionManager, ParamManager, Localization, CardPackLocalStorage, PartsAssetManager,
// SecretaryExplainCache, CardAssetManager, EulaData). Asset bundles are art that is not in the repo: a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using MeldavelMC.Unity.IO;

namespace GameServer
{
	public sealed class Files
	{
		/// <summary>The bytes served for every asset bundle (the engine stand-in loads any non-empty bundle as blank placeholders).</summary>
		public static readonly byte[] BlankBundle = Encoding.ASCII.GetBytes("UnityFS\0stand-in blank asset bundle\0");
		/// <summary>A card image's bundle (CardTextureManager): its main asset is the photo's material.</summary>
		static readonly byte[] CardImageBundle = Encoding.ASCII.GetBytes("UnityFS\0stand-in card image\0\0Material");
		/// <summary>An explanation image's bundle (SecretaryExplainCache): its main asset is a texture.</summary>
		static readonly byte[] TextureBundle = Encoding.ASCII.GetBytes("UnityFS\0stand-in texture\0\0Texture2D");
		/// <summary>The small card frames' bundle: it holds only these (CardFrameAsset.LoadFrame "etc14s.dat").</summary>
		static readonly byte[] SmallFrameBundle = Encoding.ASCII.GetBytes("UnityFS\0stand-in blank asset bundle\0" + string.Join("\n",
			new[] { "Card_Small_2013", "Card_Small_N", "Card_Small_S", "Card_Small_US", "Card_Small_US_NowPrinting", "Card_Small_LE",
				"Photo_Small", "Photo_Small_US", "Photo_Small_LE", "Photo_Small_LE14" }.Concat(Enumerable.Range(0, 12).Select(i => "Card_Mini_" + i))));

		readonly string m_dir;
		readonly Dictionary<string, byte[]> m_cache = new Dictionary<string, byte[]>();

		public Files(string seedDir) { m_dir = seedDir; }

		/// <summary>When set (e.g. "http://other.example/"), the version file names this host for the API, CDN, pennant and
		/// owner-versus servers instead of the seed's (for the client's white-list check, YTSServerHelper.CheckValidServer).</summary>
		public string HostOverride { get; set; }

		/// <summary>The file at a path starting "data/" (the host's prefix cut off), or null when there is none.</summary>
		public byte[] Get(string path, World world)
		{
			string[] p = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			// data/common/<name>
			if (p.Length == 3 && p[1] == "common") return Common(p[2]);
			// data/file/<VersionType>/<version>[/00<os>]/<file>
			if (p.Length < 5 || p[1] != "file") return null;
			string type = p[2], file = p[p.Length - 1];
			switch (type)
			{
				case "param_card":
				case "param_other":
				case "param_gacha":
					return file == type + ".dat" ? Cached(type, () => Param(type)) : null;
				case "localize":
					return file == "localize.txt" ? Read("localize.txt") : null;
				case "abundle_card":
					if (file == "0_v_v_0.dat") return Pack(new object[] { new object[] { new object[] { 1, 1 } }, new object[0] });
					if (file == "1.dat") return Cached("cardpack1", () => CardPack(world));
					if (file == "etc14s.dat") return SmallFrameBundle;
					return file.StartsWith("etc", StringComparison.Ordinal) ? BlankBundle : null;
				case "abundle_explain":
					return TextureBundle;
				case "abundle_parts":
				case "abundle_sv_card":
				case "img_adbanner":
				case "img_gacha":
					return BlankBundle;
			}
			return null;
		}

		byte[] Cached(string key, Func<byte[]> make) => m_cache.TryGetValue(key, out var b) ? b : (m_cache[key] = make());

		byte[] Read(string name)
		{
			string path = Path.Combine(m_dir, name);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		/// <summary>data/common: version.dat (VersionManager.ParseDownloadFile: MsgPack of the Tm_version_list rows, Zlib, then
		/// MCEncryptHelper.EncryptData("", …)); the texts (yts_eula.dat ...) in UTF-16 as EulaData reads them.</summary>
		byte[] Common(string name)
		{
			if (name == "version.dat")
			{
				var rows = (object[])ToObject(JsonNode.Parse(File.ReadAllText(Path.Combine(m_dir, "master", "version.json")))["Tm_version_list"]);
				if (HostOverride != null)
					foreach (object[] row in rows)
						foreach (int col in new[] { 1, 2, 3, 16 }) row[col] = HostOverride;
				byte[] packed = Pack(rows);
				using (var ms = new MemoryStream())
				{
					using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true)) z.Write(packed, 0, packed.Length);
					return MCEncryptHelper.EncryptData("", ms.ToArray());
				}
			}
			var text = Read(Path.Combine("common", Path.ChangeExtension(name, ".txt")));
			return text == null ? null : Encoding.Unicode.GetBytes(Encoding.UTF8.GetString(text).TrimStart('\uFEFF'));
		}

		/// <summary>A param file (ParamManager.ParseFile): [[tableName, rows], ...] from data/master/&lt;type&gt;.json.</summary>
		byte[] Param(string type)
		{
			var tables = JsonNode.Parse(File.ReadAllText(Path.Combine(m_dir, "master", type + ".json"))).AsObject();
			return Pack(tables.Select(t => (object)new object[] { t.Key, ToObject(t.Value) }).ToArray());
		}

		/// <summary>Card pack 1 (CardPackData): [id, version, [[imgId, small, large], ...]] with a blank bundle per image of Tm_players.</summary>
		static byte[] CardPack(World world)
		{
			var cards = world.Rows("Tm_players").Select(r => World.S(r, 3)).Distinct()
				.Select(img => (object)new object[] { img, CardImageBundle, CardImageBundle }).ToArray();
			return Pack(new object[] { 1, 1, cards });
		}

		static byte[] Pack(object o) => StandInServer.Pack(o);

		/// <summary>JSON to boxed values: numbers as long (double when fractional), strings as str, arrays as object[].</summary>
		public static object ToObject(JsonNode node)
		{
			switch (node)
			{
				case null: return null;
				case JsonArray a: return a.Select(ToObject).ToArray();
				case JsonObject o: return o.ToDictionary(kv => (object)kv.Key, kv => ToObject(kv.Value));
			}
			var v = node.AsValue();
			switch (v.GetValueKind())
			{
				case JsonValueKind.String: return v.GetValue<string>();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number:
					double d = v.GetValue<double>();
					return d == Math.Floor(d) && Math.Abs(d) < 9e18 ? (object)(long)d : d;
			}
			return null;
		}
	}
}

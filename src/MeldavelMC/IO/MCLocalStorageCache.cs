/*
 * Stores data as files named by key under one directory. AddSync creates the directory and
 * overwrites the file, and IsExist checks only that the file exists.
 */
using System.IO;

namespace MeldavelMC.Unity.IO
{
	/// <summary>
	/// ディレクトリに キー名のファイルとして データを置くキャッシュ.
	/// </summary>
	public class MCLocalStorageCache
	{
		readonly string m_directory;

		public MCLocalStorageCache(string directory)
		{
			m_directory = directory;
		}

		/// <summary>
		/// キーのファイルのパス.
		/// </summary>
		public string GetDataPath(string key)
		{
			// The key is used unchanged as the file name.
			return Path.Combine(m_directory, key);
		}

		public bool IsExist(string key)
		{
			return File.Exists(GetDataPath(key));
		}

		/// <summary>
		/// データをすぐに書き込む(上書き).
		/// </summary>
		public void AddSync(string key, byte[] data)
		{
			// CreateDirectory does nothing if the directory already exists, so it is called before
			// every write.
			Directory.CreateDirectory(m_directory);
			File.WriteAllBytes(GetDataPath(key), data);
		}
	}
}

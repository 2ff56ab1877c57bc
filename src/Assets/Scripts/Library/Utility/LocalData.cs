/*
 * Keeps the device-local save data (login, sound settings, SNS, filter and checked-time data) as
 * one MessagePack array in an encrypted file. ReadFromFile loads that file, or writes fresh
 * defaults when the directory or the file is missing. WriteToFile packs the parts in a fixed slot
 * order, and ReadFromFileEx reads them back by index, so the two methods must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MsgPack;
using MeldavelMC.Unity.IO;
using UnityEngine;
using PELDETRO.SecretaryWish;


namespace PELDETRO
{
	public class LocalData
	{
		public const int DATA_VERSiON = 1;

		/// <summary>
		/// The constructor is private, so instances come only from Create, which fills every part
		/// before any read or write.
		/// </summary>
		private LocalData() {}

		// Property

		public LoginData Login { get; private set; }
		public SNSData SNSData { get; private set; }
		public FilterData Filter { get; private set; }
		public CheckedTimeData CheckedTime { get; private set; }

		/// <summary>
		/// 新規作成 - プレイヤーIDや各種ＩＤは端末固有の値で作成される
		/// </summary>
		public static LocalData Create()
		{
			return new LocalData()
			{
				Login = LoginData.Create(),
				SNSData = new SNSData(),
				Filter = new FilterData(),
				CheckedTime = new CheckedTimeData(),
			};
		}

		// Redable-writable

		public void ReadFromFile()
		{
			// ディレクトリ存在チェック
			if (!Directory.Exists(ClientDefine.SaveDataDirectoryPath))
			{
				// ディレクトリがない = 初回起動
				Directory.CreateDirectory(ClientDefine.SaveDataDirectoryPath);
				// On first launch the current in-memory values, normally those set by Create,
				// become the initial file.
				WriteToFile();
				return;
			}

			// ファイル存在チェック
			if (!File.Exists(LocalData.FilePath))
			{
				WriteToFile();
				return;
			}

			ReadFromFileEx();
		}

		public static string FilePath
		{
			get
			{
				return ClientDefine.SaveDataDirectoryPath + "/0000.dat";
			}
		}

		private void ReadFromFileEx()
		{
			object[] unpackedData = null;
			// Any failure to decrypt or unpack is rethrown as an IOException carrying only the
			// original message.
			try
			{
				var fileData = MCEncryptHelper.ReadFromFile("SAVE_DATA_KEY_PLACEHOLDER", FilePath);
				unpackedData = MsgPackHelper.Unpack(fileData);
			}
			catch (Exception e)
			{
				// ローカル保存情報の破損
				throw new IOException(e.Message);
			}

			this.Login.Unpack(unpackedData[0] as object[]);
			YTSSoundControl.SharedInstance.Unpack(unpackedData[1] as object[]);
			// Slot 2 is skipped here; WriteToFile stores a one-element array there that is never
			// read back.
			this.SNSData.Unpack(unpackedData[3] as object[]);
			this.Filter.Unpack(unpackedData[4] as object[]);
			
			// Files with only five slots still load, and CheckedTime then keeps its constructed
			// values.
			if(unpackedData.Length > 5)
			{
				this.CheckedTime.Unpack(unpackedData[5] as object[]);				
			}
		}

		public void WriteToFile()
		{
			var current = new List<object>();
			current.Add(this.Login.Pack());
			current.Add(YTSSoundControl.SharedInstance.Pack());
			current.Add(new object[1]);
			current.Add(this.SNSData.Pack());
			current.Add(this.Filter.Pack());
			current.Add(this.CheckedTime.Pack());
			
			try
			{
				byte[] fileData = new BoxingPacker().Pack(current.ToArray());
				MCEncryptHelper.WriteToFile(fileData, "SAVE_DATA_KEY_PLACEHOLDER", FilePath);
			}
			catch (Exception e)
			{
				Debug.LogError("[LocalData] Exception : " + e.Message + "\n" + e.StackTrace);
				// The type test is exact, so IOException subclasses such as FileNotFoundException
				// report FileAccessFail.
				YTSApp.SharedInstance.SetError(e.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.FileReadWriteFail : YTSApp.ErrorStateType.FileAccessFail);
			}
		}

		public void DeleteFile()
		{
			File.Delete(FilePath);
		}

		public static void DeleteDirectory()
		{
			// The recursive delete removes everything below the save directory.
			Directory.Delete(ClientDefine.SaveDataDirectoryPath, true);
		}
	}
}

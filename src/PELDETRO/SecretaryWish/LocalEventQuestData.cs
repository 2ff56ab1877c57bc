/*
 * Tracks per-device "new" flags for event quests and persists them in an encrypted MessagePack
 * file in the displayed-quest directory. The constructor loads the file. UpdateFrom walks each
 * quest tree from a quest list response, adds unseen quests as new and refreshes the flags and
 * times of known ones, then writes the file back. IsNewState answers from the in-memory list, and
 * EventQuestInfo is the per-quest record, packed as id, flag and time.
 */
using System;
using System.Collections.Generic;
using MsgPack;
using MeldavelMC.Unity.IO;
using UnityEngine;
using System.IO;

namespace PELDETRO.SecretaryWish
{
	public class LocalEventQuestData : IMsgPackSerializable
	{
		private List<EventQuestInfo> eventQuestInfoList;

		public LocalEventQuestData()
		{
			this.eventQuestInfoList = new List<EventQuestInfo>();

			// Loading in the constructor means the list already holds the saved entries before any
			// update.
			this.ReadFromFile();
		}

		public object[] Pack()
		{
			int count = this.eventQuestInfoList.Count;
			var ret = new List<object>();
			for (int i = 0; i < count; i++)
			{
				ret.Add(this.eventQuestInfoList[i].Pack());
			}
			return ret.ToArray();
		}

		public void Unpack(object[] list)
		{
			// Appends to the existing list without clearing it, so calling it twice duplicates
			// entries.
			for (int i = 0; i < list.Length; i++)
			{
				var info = new EventQuestInfo();
				info.Unpack(list[i] as object[]);
				this.eventQuestInfoList.Add(info);
			}
		}

		public void UpdateFrom(Net.RocGetQuestList ro)
		{
			var updateTime = ro.ServerTime;
			foreach (var quest in ro.QuestInfoList)
			{
				this.Update(quest, updateTime);
			}

			// The file is written once, after the whole tree is processed.
			this.WriteToFile();
		}

		private void Update(Net.RocQuestInfo quest, ulong updateTime)
		{
			var id = quest.QuestTemplateId;
			var info = this.eventQuestInfoList.Find(i => i.ID == id);

			if (info == null)
			{
				// A quest seen for the first time is new, whether or not it is daily.
				this.eventQuestInfoList.Add(new EventQuestInfo(id, true, updateTime));
			}
			else
			{
				if (quest.IsDailyEvent)
				{
					// JSTの時間経過で更新するので、時差を埋める値を加算しておく
					var jstDiff = 2 * 60 * 60ul;
					// Both times get the same 7200-second offset before conversion, so the day
					// boundary used below falls 7200 seconds before the converted zone's midnight.
					var last = UnixTimeHelper.GetDateTimeJST(info.LastUpdateTime + jstDiff);
					var update = UnixTimeHelper.GetDateTimeJST(updateTime + jstDiff);

					// 日付が違ったら更新
					if (update.Year > last.Year || update.Month > last.Month || update.Day > last.Day)
					{
						info.UpdateFrom(id, true, updateTime);
					}
					else
					{
						info.UpdateFrom(id, false, updateTime);
					}
				}
				else
				{
					// A non-daily quest loses its new flag on the second response that lists it.
					info.UpdateFrom(id, false, updateTime);
				}
			}

			// Child quests are processed recursively with the same rules and the same timestamp.
			foreach (var child in quest.ChildQuestInfoList)
			{
				this.Update(child, updateTime);
			}
		}

		public bool IsNewState(int id)
		{
			var info = this.eventQuestInfoList.Find(i => i.ID == id);
			if (info == null)
			{
				// Unknown ids are reported as not new.
				return false;
			}
			return info.IsNew;
		}

		#region Readable-Writable

		private void ReadFromFile()
		{
			if (!Directory.Exists(this.DirPath))
			{
				// A missing directory is created and the list stays empty; WriteToFile creates the
				// file later.
				Directory.CreateDirectory(this.DirPath);
				return;
			}

			if (!File.Exists(this.FileName))
			{
				return;
			}
			
			this.ReadFromFileEx();
		}

		private string DirPath
		{
			get
			{
				return ClientDefine.DisplayedQuestDirectoryPath;
			}
		}
		private string FileName
		{
			get
			{
				// The file name is appended directly to the directory path, with no separator
				// added.
				return this.DirPath + "0010.dat";
			}
		}

		// セーブファイルが壊れている場合は、対応する処理を行う
		private void ReadFromFileEx()
		{
			byte[] fileData = null;
			try
			{
				fileData = MCEncryptHelper.ReadFromFile("EVENT_QUEST_DATA_KEY_PLACEHOLDER", this.FileName);
				this.Unpack(MsgPackHelper.Unpack(fileData));
			}
			catch (Exception e)
			{
				// A file that cannot be read or unpacked is deleted. The next start then begins
				// with an empty list, and every listed quest counts as new again.
				File.Delete(this.FileName);
				Debug.LogError("[LocalEventQuestData] Exception : " + e.Message + "\n" + e.StackTrace);
				YTSApp.SharedInstance.SetError(e.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.FileReadWriteFail : YTSApp.ErrorStateType.FileAccessFail);
			}
		}

		public void WriteToFile()
		{
			var current = this.Pack();
			
			// The old file is removed before the new one is written.
			if (File.Exists(this.FileName))
			{
				File.Delete(this.FileName);
			}
			try
			{
				byte[] fileData = new BoxingPacker().Pack(current);
				MCEncryptHelper.WriteToFile(fileData, "EVENT_QUEST_DATA_KEY_PLACEHOLDER", this.FileName);
			}
			catch (Exception e)
			{
				Debug.LogError("[LocalEventQuestData] Exception : " + e.Message + "\n" + e.StackTrace);
				YTSApp.SharedInstance.SetError(e.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.FileReadWriteFail : YTSApp.ErrorStateType.FileAccessFail);
			}
		}

		public void DeleteDirectory()
		{
		}

		#endregion
	}

	public class EventQuestInfo
	{
		/// <summary>
		/// Unpack uses this constructor and then overwrites all three fields.
		/// </summary>
		public EventQuestInfo() : this(0, true, 0)
		{

		}

		public EventQuestInfo(int id, bool bNew, ulong updateTime)
		{
			this.ID = id;
			this.IsNew = bNew;
			this.LastUpdateTime = updateTime;
		}

		public int ID { get; private set; }

		public bool IsNew { get; private set; }

		public ulong LastUpdateTime { get; private set; }

		public void UpdateFrom(int id, bool bNew, ulong time)
		{
			this.ID = id;
			this.IsNew = bNew;
			this.LastUpdateTime = time;
		}

		// 掲示済みに設定
		public void UpdateToAlreadyDisp()
		{
			this.IsNew = false;
		}

		public void UpdateTime(ulong time)
		{
			this.LastUpdateTime = time;
		}

		/// <summary>
		/// The element order must match the indices that Unpack reads.
		/// </summary>
		public object[] Pack()
		{
			return new object[]{
				this.ID,
				this.IsNew,
				this.LastUpdateTime
			};
		}

		public void Unpack(object[] list)
		{
			this.ID = Convert.ToInt32(list[0]);
			this.IsNew = Convert.ToBoolean(list[1]);
			this.LastUpdateTime = Convert.ToUInt64(list[2]);
		}
	}
}

/*
 * Remembers which quest ids have already been shown on this device and persists that list in an
 * encrypted MessagePack file in the displayed-quest directory. The constructor loads the saved
 * ids. IsDisp both answers and records, so the first query for an id returns false and later
 * queries return true. The recorded ids reach disk only when Save is called.
 */
using System;
using System.Collections.Generic;
using MsgPack;
using MeldavelMC.Unity.IO;
using UnityEngine;
using System.IO;

namespace PELDETRO.SecretaryWish
{
    public class LocalQuestData : IMsgPackSerializable
    {
        /// <summary>
        /// Entries come from the file and from IsDisp, which adds only ids that are not already
        /// present.
        /// </summary>
        public List<int> DisplayedIDList;

        public LocalQuestData()
        {
            this.DisplayedIDList = new List<int>();

            this.ReadFromFile();
        }

        public object[] Pack()
        {
            var count = this.DisplayedIDList.Count;
            object[] ret;
            ret = new object[count];
            for (int i = 0; i < count; i++)
            {
                // Each int is boxed into the object array so that BoxingPacker can pack it.
                ret[i] = this.DisplayedIDList[i];
            }

            return ret;
        }

        public void Unpack(object[] list)
        {
            for (int i = 0; i < list.Length; i++)
            {
                // Convert.ToInt32 accepts whatever integer type the unpacker produced. Entries are
                // appended to any that are already present.
                this.DisplayedIDList.Add(Convert.ToInt32(list[i]));
            }
        }

        #region Readable-Writable

        private void ReadFromFile()
        {
            if (!Directory.Exists(this.DirPath))
            {
                // A missing directory means nothing was saved yet, so the list starts empty.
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
                // This file shares a directory with the event quest data and differs only by file
                // name. The name is appended with no separator added.
                return this.DirPath + "0000.dat";
            }
        }

        // セーブファイルが壊れている場合は、対応する処理を行う
        private void ReadFromFileEx()
        {
            byte[] fileData = null;
            try
            {
                fileData = MCEncryptHelper.ReadFromFile("QUEST_DATA_KEY_PLACEHOLDER", this.FileName);
                this.Unpack(MsgPackHelper.Unpack(fileData));
            }
            catch (Exception e)
            {
                // An unreadable file is deleted, so the next load starts with an empty list and
                // every quest counts as not yet shown.
                File.Delete(this.FileName);
                Debug.LogError("[LocalQuestData] Exception : " + e.Message + "\n" + e.StackTrace);
                YTSApp.SharedInstance.SetError(e.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.FileReadWriteFail : YTSApp.ErrorStateType.FileAccessFail);
            }
        }

        public void Save()
        {
            var current = this.Pack();

            if (File.Exists(this.FileName))
            {
                // If the delete fails, the error is reported but the write is still attempted.
                try
                {
                    File.Delete(this.FileName);
                }
                catch (Exception e)
                {
                    Debug.LogError("[LocalQuestData] Exception : " + e.Message + "\n" + e.StackTrace);
                    YTSApp.SharedInstance.SetError(e.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.FileReadWriteFail : YTSApp.ErrorStateType.FileAccessFail);
                }
            }

            try
            {
                byte[] fileData = new BoxingPacker().Pack(current);
                MCEncryptHelper.WriteToFile(fileData, "QUEST_DATA_KEY_PLACEHOLDER", this.FileName);
            }
            catch (Exception e)
            {
                Debug.LogError("[LocalQuestData] Exception : " + e.Message + "\n" + e.StackTrace);
                YTSApp.SharedInstance.SetError(e.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.FileReadWriteFail : YTSApp.ErrorStateType.FileAccessFail);
            }
        }

        /// <summary>
        /// Uses a linear search. For example, calling with id 7 twice returns false then true;
        /// after a restart without Save, it returns false again.
        /// </summary>
        public bool IsDisp(int id)
        {
            for (int i = 0; i < this.DisplayedIDList.Count; i++)
            {
                if (id == this.DisplayedIDList[i])
                    return true;
            }

            this.RegistDisplayedID(id);

            return false;
        }

        private void RegistDisplayedID(int id)
        {
            this.DisplayedIDList.Add(id);
        }

        public void DeleteDirectory()
        {
        }

        #endregion
    }
}

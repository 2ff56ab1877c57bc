/*
 * Parses the result of receiving a present. It holds a class code, a list of deleted indexes and
 * four lists of added cards, items, point values and point totals. IsAutoSelled inspects the
 * deleted indexes.
 */
using System;
using System.Linq;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.Net
{
    public class RocGainPresentInfo : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public RocIndexInfo[] DeleteIndex { get; protected set; }

        public RocCard[] AddCardList { get; protected set; }

        public RocItem[] AddItemList { get; protected set; }

        public RocValueInfo[] AddPointList { get; protected set; }

        public RocPointInfo[] TotalPointList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            // DeleteIndex comes first after the class code, so the four added lists occupy slots 2
            // to 5.
            DeleteIndex = MsgPackHelper.ParseArrayList<RocIndexInfo>(
                obj[index] as object[]);
            ++index;
            AddCardList = MsgPackHelper.ParseArrayList<RocCard>(
                obj[index] as object[]);
            ++index;
            AddItemList = MsgPackHelper.ParseArrayList<RocItem>(
                obj[index] as object[]);
            ++index;
            AddPointList = MsgPackHelper.ParseArrayList<RocValueInfo>(
                obj[index] as object[]);
            ++index;
            TotalPointList = MsgPackHelper.ParseArrayList<RocPointInfo>(
                obj[index] as object[]);
        }

        /// <summary>
        /// True only when some DeleteIndex entry has Type equal to 2. An empty list returns false
        /// before Any runs. Example: entries with Type 1 and 2 give true, and entries with only
        /// Type 1 give false.
        /// </summary>
        public bool IsAutoSelled
        {
            get
            {
                if (DeleteIndex.Length <= 0)
                {
                    return false;
                }
                return DeleteIndex.Any(i => i.Type == 2);
            }
        }
    }
}

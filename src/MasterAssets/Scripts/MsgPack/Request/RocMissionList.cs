/*
 * Holds the mission list, the final stage number and the auto-sell flag parsed from a four-slot
 * array, and tells listeners of changes through a static event. GetActiveMission returns the
 * mission at the index GetActiveIndex picks. UpdateFrom finds a mission by id, updates it from an
 * inning result and then raises the change event.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// ミッションリスト情報のクラス
    /// </summary>
    public class RocMissionList : IMsgPack
    {
        public RocMissionList()
        {
        }

        #region IMsgPack

		/// <summary>
		/// Because the event is static, every subscriber hears changes from every RocMissionList
		/// instance and receives the instance that changed.
		/// </summary>
		public static event Action<RocMissionList> DidChangeEvent;

        public int ClassCode { get; protected set; }

        public RocMission[] MissionList { get; protected set; }

		/// <summary>
		/// 最終ステージ
		/// </summary>
		public int NumStage { get; protected set; }

		/// <summary>
		/// 自動売却フラグ
		/// </summary>
		public int AutoSellFlag { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null) {
                throw new ArgumentNullException();
            }
                        
            this.ClassCode = Convert.ToInt32(obj[0]);
            this.MissionList = MsgPackHelper.ParseArrayList<RocMission>(obj[1] as object[]);
			this.NumStage = Convert.ToInt32(obj[2]);
			this.AutoSellFlag = Convert.ToInt32(obj[3]);
        }

		/// <summary>
		/// データが更新されたときに通知を投げる
		/// </summary>
		public void SendChangeEvent()
		{
			if (RocMissionList.DidChangeEvent != null) {
				DidChangeEvent(this);
			}
		}

		/// <summary>
		/// Activeミッションのあるindexを返す。ない場合は最終indexを返す
		/// </summary>
		/// <returns>The active index.</returns>
		public int GetActiveIndex()
		{
			// Returns the index of the first mission that is new or active: a list holding a
			// mission that is neither, then an active one, then a new one gives 1. If none is
			// found it falls back to the last index. An empty list yields -1, which makes
			// GetActiveMission throw IndexOutOfRangeException.
			for (var i = 0; i < this.MissionList.Length; i++) {
				if (this.MissionList [i].IsStateNew || this.MissionList [i].IsStateActive) {
					return i;
				}
			}
			return this.MissionList.Length - 1;
		}

		/// <summary>
		/// Activeミッションのデータを返す
		/// </summary>
		/// <returns>The active mission.</returns>
		public RocMission GetActiveMission()
		{
			return this.MissionList[this.GetActiveIndex()];
		}

        /// <summary>
        /// ミッションリスト情報の更新
        /// </summary>
        /// <param name="ro">更新元のデータ</param>
        public void UpdateFrom(RocFowardInning ro)
        {
            // Array.Find returns null when no mission has the id, and the next call then throws
            // NullReferenceException before any event is raised.
            var mission = Array.Find<RocMission>(this.MissionList, i => i.MissionId == ro.MissionId);
            mission.UpdateFrom(ro);
			this.SendChangeEvent();
        }

		#endregion
	}
}

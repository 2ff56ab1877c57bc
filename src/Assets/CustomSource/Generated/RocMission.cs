/*
 * Holds one mission's state, read from a positional object array by Parse and then updated in
 * place. UpdateFrom appends one inning's home and away points from a RocFowardInning and adds them
 * to the running totals, while UpdateMissionType and UpdateMissionInfo overwrite single fields.
 * The IsState and IsType properties compare the raw int fields against the nested enums.
 * UpdateFrom reads HPoints and VPoints, so Parse must set them first.
 */
using System;
using System.Collections.Generic;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocAppInGame
    /// </summary>
    public class RocMission : IMsgPack {

		public enum GameType
		{
			Normal = 0,
			Open = 1,
		}

		/// <summary>
		/// Compared against the raw MissionStatus int by the IsState properties; UpdateFrom can
		/// overwrite that int with any value from ro.MissionState.
		/// </summary>
		public enum MissionState
		{
			Lock = 0,
			New = 1,
			Active = 2,
			Finished = 3,
		}

		/// <summary>
		/// Mission ID
		/// </summary>
		public int MissionId { get; protected set; }

		/// <summary>
		/// Progress
		/// </summary>
		public int NumParagraph { get; protected set; }

		/// <summary>
		/// Progress_sub
		/// </summary>
		public int NumGame { get; protected set; }

		/// <summary>
		/// Number of innings
		/// </summary>
		public int InningCount { get; protected set; }

		/// <summary>
		/// Points of home
		/// </summary>
		public int[] HPoints { get; protected set; }

		/// <summary>
		/// Total points of home
		/// </summary>
		public int HTotalPoint { get; protected set; }

		/// <summary>
		/// Point of away
		/// </summary>
		public int[] VPoints { get; protected set; }

		/// <summary>
		/// Total points of away
		/// </summary>
		public int VTotalPoint { get; protected set; }

		/// <summary>
		/// Type of event
		/// </summary>
		public int EventType { get; protected set; }

		/// <summary>
		/// Status
		/// </summary>
		public int MissionStatus { get; protected set; }

		/// <summary>
		/// Mission Type
		/// </summary>
		public int MissionType { get; protected set; }


		/// <summary>
		/// Fields come by position, with indexes 4 and 6 holding nested arrays; an array shorter
		/// than 11 elements throws before every field is set.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.MissionId = Convert.ToInt32(obj[0]);
			this.NumParagraph = Convert.ToInt32(obj[1]);
			this.NumGame = Convert.ToInt32(obj[2]);
			this.InningCount = Convert.ToInt32(obj[3]);
			this.HPoints = MsgPackHelper.ParseToPrimitiveArray<int>(obj[4] as object[]);
			this.HTotalPoint = Convert.ToInt32(obj[5]);
			this.VPoints = MsgPackHelper.ParseToPrimitiveArray<int>(obj[6] as object[]);
			this.VTotalPoint = Convert.ToInt32(obj[7]);
			this.EventType = Convert.ToInt32(obj[8]);
			this.MissionStatus = Convert.ToInt32(obj[9]);
			this.MissionType = Convert.ToInt32(obj[10]);
		}

		public Tm_mission_schedule_list ParamInfo
		{
			get
			{
				return YTSParams.GetMissionInfo(MissionId);
			}
		}
		
		public bool IsStateLock
		{
			get
			{
				return MissionStatus == (int)MissionState.Lock;
			}
		}

		public bool IsStateNew
		{
			get
			{
				return MissionStatus == (int)MissionState.New;
			}
		}

		public bool IsStateActive
		{
			get
			{
				return MissionStatus == (int)MissionState.Active;
			}
		}

		public bool IsStateFinished
		{
			get
			{
				return MissionStatus == (int)MissionState.Finished;
			}
		}

		public bool IsTypeOpenGame
		{
			get
			{
				return MissionType == (int)GameType.Open;
			}
		}

		public void UpdateFrom(RocFowardInning ro) {

			// Each inning grows the arrays by one into a new array, so a reference to the previous
			// HPoints keeps its old length. Example: HPoints {1,0}, HTotalPoint 1, ro.HPoint 2
			// gives {1,0,2} and 3.
			var homePoints = new List<int>();
			foreach (var point in HPoints)
			{
				homePoints.Add(point);
			}
			homePoints.Add(ro.HPoint);
			HPoints = homePoints.ToArray();

			var awayPoints = new List<int>();
			foreach (var point in VPoints)
			{
				awayPoints.Add(point);
			}
			awayPoints.Add(ro.VPoint);
			VPoints = awayPoints.ToArray();

			// Totals are incremented, not recomputed, so applying the same inning twice counts it
			// twice.
			HTotalPoint += ro.HPoint;
			VTotalPoint += ro.VPoint;

			InningCount = ro.InningCount;
			MissionStatus = ro.MissionState;
			EventType = ro.NextEventType;
		}

		public void UpdateMissionType(int missionType)
		{
			MissionType = missionType;
		}

		/// <summary>
		/// Changing MissionId changes what ParamInfo returns; scores and status are left as they
		/// were.
		/// </summary>
		public void UpdateMissionInfo( int missionId , int numParagraph , int numGame )
		{
			MissionId		= missionId;
			NumParagraph	= numParagraph;
			NumGame			= numGame;
		}

    }
}

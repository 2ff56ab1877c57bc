using System;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocAppHomeDisp, RocAppHomeSearch, RocAppStatusHome
    /// </summary>
    public class RocMissionRaidInfo : IMsgPack, ISendChangeEvent {
		/// <summary>
		/// This event is static, so each handler hears changes from every instance. It is raised
		/// only by SendChangeEvent, never by Parse.
		/// </summary>
		public static event Action<RocMissionRaidInfo> DidChangeEvent;


		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Player ID
		/// </summary>
		public int PlayerId { get; protected set; }

		/// <summary>
		/// Raid contribution ID
		/// </summary>
		public int RaidContributionId {get; protected set;}

		/// <summary>
		/// Raid contribution magnification
		/// </summary>
		public int RaidContributionRate {get; protected set;}

		/// <summary>
		/// Raid contribution bonus end time
		/// </summary>
		public ulong RaidContributionTime {get; protected set;}

		/// <summary>
		/// Raid SPEP conversion ID
		/// </summary>
		public int RaidSpId {get; protected set;}

		/// <summary>
		/// Raid SPEP conversion magnification
		/// </summary>
		public int RaidSpRate {get; protected set;}

		/// <summary>
		/// Raid SPEP conversion bonus end time
		/// </summary>
		public ulong RaidSpTime {get; protected set;}

		/// <summary>
		/// Whether to raid
		/// </summary>
		public int ExistsRaid { get; protected set; }

		/// <summary>
		/// Raid Fee ID
		/// </summary>
		public int RaidTemplateId {get; protected set;}

		/// <summary>
		/// Raid rival ID
		/// </summary>
		public int RivalTemplateId { get; protected set; }

		/// <summary>
		/// Raid rival point max
		/// </summary>
		public int RivalPointMax { get; protected set; }

		/// <summary>
		/// Raid rival point now
		/// </summary>
		public int RivalPointNow { get; protected set; }

		/// <summary>
		/// Player information fan ID
		/// </summary>
		public int OwnerVsFanId {get; protected set;}

		/// <summary>
		/// Player information fan magnification
		/// </summary>
		public int OwnerVsFanRate {get; protected set;}

		/// <summary>
		/// Player information fan bonus end date and time
		/// </summary>
		public ulong OwnerVsFanTime {get; protected set;}


		/// <summary>
		/// There are sixteen positional slots. The end times at 4, 7 and 15 are unsigned 64-bit and
		/// are compared with server time by the bonus properties.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.PlayerId = Convert.ToInt32(obj[1]);
			this.RaidContributionId = Convert.ToInt32(obj[2]);
			this.RaidContributionRate = Convert.ToInt32(obj[3]);
			this.RaidContributionTime = Convert.ToUInt64(obj[4]);
			this.RaidSpId = Convert.ToInt32(obj[5]);
			this.RaidSpRate = Convert.ToInt32(obj[6]);
			this.RaidSpTime = Convert.ToUInt64(obj[7]);
			this.ExistsRaid = Convert.ToInt32(obj[8]);
			this.RaidTemplateId = Convert.ToInt32(obj[9]);
			this.RivalTemplateId = Convert.ToInt32(obj[10]);
			this.RivalPointMax = Convert.ToInt32(obj[11]);
			this.RivalPointNow = Convert.ToInt32(obj[12]);
			this.OwnerVsFanId = Convert.ToInt32(obj[13]);
			this.OwnerVsFanRate = Convert.ToInt32(obj[14]);
			this.OwnerVsFanTime = Convert.ToUInt64(obj[15]);
		}

		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		public void SendChangeEvent() {
			if (DidChangeEvent != null) {
				DidChangeEvent(this);
			}
		}

		/// <summary>
		/// Any nonzero value counts as a raid being present.
		/// </summary>
		public bool IsExistOwnRaid
		{
			get { return ExistsRaid != 0; }
		}

		/// <summary>
		/// True only while a raid exists, the bonus ID is nonzero and server time is strictly
		/// before the end time. At the end time itself the bonus is already off.
		/// </summary>
		public bool IsEnableBonusContribution
		{
			get
			{
				return IsExistOwnRaid && RaidContributionId != 0 && YTSNetManager.SharedInstance.ServerTime < RaidContributionTime;
			}
		}

		public bool IsEnableBonusSPEP
		{
			get
			{
				return IsExistOwnRaid && RaidSpId != 0 && YTSNetManager.SharedInstance.ServerTime < RaidSpTime;
			}
		}

		/// <summary>
		/// Unlike the two raid bonuses, this one does not require a raid to exist.
		/// </summary>
		public bool IsEnableBonusFan
		{
			get
			{
				return OwnerVsFanId != 0 && YTSNetManager.SharedInstance.ServerTime < OwnerVsFanTime;
			}
		}
    }
}

/*
 * Holds a per-player summary of counters and flags read from a positional message array, and keeps
 * it current as other responses arrive. Parse fills every field. The UpdateFrom overloads and flag
 * setters then change selected fields, and most of them raise the static DidChangeEvent so
 * listeners can refresh. Because the event is shared by all instances, a handler gets whichever
 * instance changed.
 */
using System;

namespace PELDETRO.Net {
	public class RocPlayerAsync : IMsgPack, ISendChangeEvent {
		/// <summary>
		/// Static, so one subscription hears changes from every instance; SendChangeEvent passes
		/// the changed instance as the argument.
		/// </summary>
		public static event Action<RocPlayerAsync> DidChangeEvent;
		public int ClassCode { get; protected set; }
		public int PlayerId { get; protected set; }
		public int Institution { get; protected set; }
		public int IsPennantNocheck { get; protected set; }
		public int IsConditionChange { get; protected set; }
		public int MessageCount { get; protected set; }
		public int PresentCount { get; protected set; }
		public int RemunerationHometowntCount { get; protected set; }
		public int FriendNum { get; protected set; }
		public int FriendMotionCount { get; protected set; }
		public int IsUpdateFriend { get; protected set; }
		public int IsLoginBonus { get; protected set; }
		public int IsUpdateAlbum { get; protected set; }
		public int IsQuiz { get; protected set; }
		public int GeneralNotification { get; protected set; }
		public ulong SecretaryDescriptionReadFlg { get; protected set; }
		public int VariousResultFlg { get; protected set; }
		public int IsPennantStart { get; protected set; }
		/// <summary>
		/// Fields map to fixed positions 0 through 17. An array with fewer entries throws
		/// IndexOutOfRangeException, and a value outside the target type's range throws
		/// OverflowException.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}
			this.ClassCode = Convert.ToInt32(obj[0]);
			this.PlayerId = Convert.ToInt32(obj[1]);
			this.Institution = Convert.ToInt32(obj[2]);
			this.IsPennantNocheck = Convert.ToInt32(obj[3]);
			this.IsConditionChange = Convert.ToInt32(obj[4]);
			this.MessageCount = Convert.ToInt32(obj[5]);
			this.PresentCount = Convert.ToInt32(obj[6]);
			this.RemunerationHometowntCount = Convert.ToInt32(obj[7]);
			this.FriendNum = Convert.ToInt32(obj[8]);
			this.FriendMotionCount = Convert.ToInt32(obj[9]);
			this.IsUpdateFriend = Convert.ToInt32(obj[10]);
			this.IsLoginBonus = Convert.ToInt32(obj[11]);
			this.IsUpdateAlbum = Convert.ToInt32(obj[12]);
			this.IsQuiz = Convert.ToInt32(obj[13]);
			this.GeneralNotification = Convert.ToInt32(obj[14]);
			// Read as an unsigned 64-bit value, the only field here converted that way.
			this.SecretaryDescriptionReadFlg = Convert.ToUInt64(obj[15]);
			this.VariousResultFlg = Convert.ToInt32(obj[16]);
			this.IsPennantStart = Convert.ToInt32(obj[17]);
		}
		public void SendChangeEvent() {
			if ((null != DidChangeEvent)) {
				DidChangeEvent(this);
			}
		}
		public void UpdateFrom(RocFriendInfoList ro) {
			this.IsUpdateFriend = 0;
			this.FriendNum = ro.FriendInfoList.Length;
			this.SendChangeEvent();
		}
		public void UpdateFrom(NetCommand cmd, RocFriendInfo ro) {
			switch (cmd) {
				case NetCommand.REQ_API_FRIEND_APPLICATION:
					if (ro != null) {
						this.FriendNum++;
					}
					break;
			}
			this.SendChangeEvent();
		}
		/// <summary>
		/// Each entry goes through the single-state overload, which raises the event itself, and
		/// then one more event follows, so a list of three entries fires four events.
		/// </summary>
		public void UpdateFrom(RocPlayerStateList ro) {
			foreach (RocPlayerState state in ro.PlayerStateList) {
				this.UpdateFrom(state);
			}
			this.SendChangeEvent();
		}
		public void UpdateFrom(RocPlayerState ro) {
			// State 2 removes one friend. State 1 and any other value leave the count as it is but
			// still raise the event.
			switch (ro.State) {
				case 1:
					break;
				case 2:
					this.FriendNum -= 1;
					break;
			}
			this.SendChangeEvent();
		}
		
		public void UpdateFrom(RocMessageBoardList ro) {
			this.MessageCount = 0;
			this.SendChangeEvent();
		}
		public void UpdateFrom(RocAlbum ro) {
			this.IsUpdateAlbum = 0;
			this.SendChangeEvent();
		}
		/// <summary>
		/// Lowers the present count by the number of deleted indices and, unlike most overloads
		/// here, raises no event.
		/// </summary>
		public void UpdateFrom(RocGainPresentInfo ro) {
			this.PresentCount -= ro.DeleteIndex.Length;
		}
		public void UpdateFrom(RocGetQuestList ro) {
			this.GeneralNotification = ro.GeneralNotification;
			this.SendChangeEvent();
		}
		/// <summary>
		/// Sets or clears only bit 3 (mask 8) of GeneralNotification and keeps the other bits.
		/// Example: 5 with true gives 5 | 8 = 13, and 13 with false gives 13 &amp; ~8 = 5.
		/// </summary>
		public void UpdateFromEventRewardFlag(bool bExistEventReward) {
			int instApp = bExistEventReward ? 1 : 0;
			int mask = 1 << 3;
			instApp *= mask;
			int now = this.GeneralNotification & mask;
			this.GeneralNotification = (this.GeneralNotification & ~now) | instApp;
			
			this.SendChangeEvent();
		}
		/// <summary>
		/// Replaces all notification bits at once and raises no event.
		/// </summary>
		public void UpdateGeneralNotification(int flags) {
			this.GeneralNotification = flags;
		}
		
		public void UpdateFrom(RocVariousResultList ro) {
			this.VariousResultFlg = ro.VariousResultFlg;
		}
	}
}

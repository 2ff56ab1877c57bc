/*
 * Parses the result of the player-info setup: home ground, supported team, owner name, team name,
 * abbreviation and the already-set flag.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// プレイヤー情報設定
	/// </summary>
	public class RocUpdatePlayerInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>本拠地</summary>
		public int HomeGroundId { get; protected set; }
		/// <summary>応援チーム</summary>
		public int FunTeamId { get; protected set; }
		/// <summary>オーナー名</summary>
		public string OwnerName { get; protected set; }
		/// <summary>チーム名</summary>
		public string TeamName { get; protected set; }
		/// <summary>チーム略称</summary>
		public string AbbreviatedTeamName { get; protected set; }
		/// <summary>設定済みフラグ</summary>
		public int PlayerInfoUpdateFlag { get; protected set; }

		#region IMsgPack

		/// <summary>
		/// Fields are read strictly by index from 0 to 6, so the server's element order must match
		/// this order.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.HomeGroundId = Convert.ToInt32(obj[1]);
			this.FunTeamId = Convert.ToInt32(obj[2]);
			// The three names at indexes 3 to 5 are UTF-8 byte arrays. Any element that is not
			// byte[] makes GetString throw ArgumentNullException.
			this.OwnerName = Encoding.UTF8.GetString(obj[3] as byte[]);
			this.TeamName = Encoding.UTF8.GetString(obj[4] as byte[]);
			this.AbbreviatedTeamName = Encoding.UTF8.GetString(obj[5] as byte[]);
			// The already-set flag comes last, after the strings.
			this.PlayerInfoUpdateFlag = Convert.ToInt32(obj[6]);
		}

		#endregion
	}
}

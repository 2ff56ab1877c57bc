/*
 * Base user data: UserInfo owns one PlayerInfoData, whose Static and Dynamic records are replaced
 * wholesale by UpdateFrom and set to null by Clear. The capacity checks read those records, so the
 * ones they use must be set first. Only IsFixedPlayerId guards against a null Static.
 */
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO
{
    /// <summary>
    /// ユーザーの情報.
    /// </summary>
    public class UserInfo
    {
		/// <summary>作成.</summary>
		public UserInfo()
		{
			Info	= new PlayerInfoData();
		}

		/// <summary>プレイヤーの情報.</summary>
		public PlayerInfoData Info { get; protected set; }

		/// <summary>クリア.</summary>
		public virtual void Clear()
		{
			Info.Clear();
		}


		// カードの枚数が最大かどうか返す.
		public bool IsCardMax
		{
			get
			{
				// The check is inclusive: 100 of 100 cards counts as full, and counts already
				// above the cap do too.
				return ( Info.Static.NowNumCard >= Info.Static.MaxNumCard ) ? true : false ;
			}
		}

		// 自分のフレンドがいっぱいかどうか返す.
		public bool IsFriendMax
		{
			get
			{
				return ( Info.Dynamic.FriendNum >= Info.Static.FriendMax ) ? true : false ;
			}
		}

		public bool IsFixedPlayerId
		{
			get
			{
				// False both before any player record arrives and while PlayerId is still 0.
				return ( null != Info.Static && 0 != Info.Static.PlayerId ) ? true : false ;
			}
		}
    }

	/// <summary>
	/// プレイヤーの情報を管理するクラス.
	/// </summary>
	public class PlayerInfoData
	{
		/// <summary>作成.</summary>
		public PlayerInfoData()
		{
		}

		/// <summary>データ.</summary>
		public	PELDETRO.Net.RocPlayerSync	Static	{ get; private set; }

		/// <summary>データ.</summary>
		public	PELDETRO.Net.RocPlayerAsync	Dynamic	{ get; private set; }

		/// <summary>応援しているチーム.</summary>
		public	PELDETRO.TeamID				FunTeam { get { return (PELDETRO.TeamID)Static.FunTeamId; } }

		public void Clear()
		{
			Static	= null;
			Dynamic	= null;
		}

		public void UpdateFrom( PELDETRO.Net.RocPlayerSync data )
		{
			// The record is stored by reference and replaces any earlier one.
			Static	= data;
		}

		public void UpdateFrom( PELDETRO.Net.RocPlayerAsync data )
		{
			Dynamic	= data;
		}
	}
}

/*
 * Records which team set source each use (main, owner VS, raid) draws on. The server sends an
 * array with one bit mask per source. GetSourceTyoeOf turns the use into its bit with
 * ToServerValue and returns the first source, in enum order, whose mask contains that bit, or
 * Type1 when none does.
 */
using UnityEngine;

namespace PELDETRO
{
	/// <summary>
	/// セット情報クラス.
	/// </summary>
	public class OrderSetInfo
	{
		private PELDETRO.Net.RocOrderSet m_ro;

		/// <summary>セットの種別.</summary>
		public enum SetType
		{
			/// <summary>メイン.</summary>
			Main,
			/// <summary>VS.</summary>
			OwnerVS,
			/// <summary>レイド.</summary>
			Raid,
		};

		/// <summary>作成.</summary>
		public OrderSetInfo()
		{
			Clear();
		}

		/// <summary>クリア.</summary>
		public void Clear()
		{
			// Clear installs a new empty record rather than null.
			m_ro = new PELDETRO.Net.RocOrderSet();
		}

		/// <summary>対象のセット情報を取得.</summary>
		public TeamSet.SetSourceType GetSourceTyoeOf( SetType setType )
		{
			if( null == m_ro ) return TeamSet.SetSourceType.Type1;	// エラー.

			return GetSourceTyoeOf( setType, m_ro.OrderUser );
		}

		/// <summary>対象のセット情報を取得.</summary>
		static public TeamSet.SetSourceType GetSourceTyoeOf( SetType setType, int[] orderUser )
		{
			uint	serverValue	= setType.ToServerValue();

			foreach( var v in System.Enum.GetValues( typeof( TeamSet.SetSourceType ) ) ){
				var sourceType	= (TeamSet.SetSourceType)v;

				// Example: for OwnerVS the bit is 4. If the first source's mask is 1 and the
				// second's is 6, then 1 & 4 is 0 and 6 & 4 is 4, so the second source is returned.
				// orderUser must be long enough for every ToSourceIndex result, or indexing
				// throws.
				if( ( orderUser[ sourceType.ToSourceIndex() ] & serverValue ) != 0 ){
					return sourceType;
				}
			}

			return TeamSet.SetSourceType.Type1;	// エラー.
		}

		/// <summary>更新.</summary>
		public void UpdateFrom( PELDETRO.Net.RocOrderSet ro )
		{
			m_ro = ro;
		}
	};

	
	/// <summary>
	/// セット情報クラスの拡張.
	/// </summary>
	public static class OrderSetInfoEx
	{
		/// <summary>ユーザーページで表示するテームセット名変換.</summary>
		public static string ToUserPageTeamSetName( this OrderSetInfo.SetType type )
		{
			switch( type ){
				case OrderSetInfo.SetType.Main:		return Localization.instance[ "USERPAGE_TEAMNAME_PENNANT" ];
				case OrderSetInfo.SetType.OwnerVS:	return Localization.instance[ "USERPAGE_TEAMNAME_OWNER_VS" ];
				case OrderSetInfo.SetType.Raid:		return Localization.instance[ "USERPAGE_TEAMNAME_RAID" ];
				// Unknown types give null rather than a localized name.
				default:							return null;
			}
		}

		/// <summary>サーバー値に変換する.</summary>
		public static uint ToServerValue( this OrderSetInfo.SetType type )
		{
			// The bits are Main 1, Raid 2 and OwnerVS 4, so one mask can flag several uses. An
			// unknown type gives 0, which matches no mask and falls back to Type1.
			switch( type ){
				case OrderSetInfo.SetType.Main:		return 1;
				case OrderSetInfo.SetType.OwnerVS:	return 4;
				case OrderSetInfo.SetType.Raid:		return 2;
				default:							return 0;
			}
		}
	}
}

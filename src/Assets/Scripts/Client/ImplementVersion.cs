/*
 * Holds two fixed tables of unsigned version numbers, one row for each data set that is updated
 * automatically. Client rows carry two set values each, and OS has the same nine-row, two-column
 * shape with every entry starting at zero.
 */
namespace PELDETRO
{
	public static class ImplementVersion {
		#region データバージョン
		/// <summary>
		/// クライアントのデータバージョン
		/// 自動更新を行いたいデータの数だけ配列を増やし要素を登録
		/// </summary>
		public static readonly uint[][] Client = new uint[][]{
			new uint[]{ 10000931, 10000932 },
			new uint[]{ 10000981, 10000982 },
			new uint[]{ 10010971, 10010972 },
			new uint[]{ 10000991, 10000992 },
			new uint[]{ 10000961, 10000962 },
			new uint[]{ 10000941, 10000942 },
			new uint[]{ 10002951, 10002952 },
			new uint[]{ 10020001, 10020002 },
			new uint[]{ 10019001, 10019002 },
		};
		
		/// <summary>
		/// クライアントのOS別データバージョン
		/// 自動更新を行いたいデータの数だけ配列を増やし要素を登録
		/// </summary>
		public static readonly uint[][] OS = new uint[][]{
			new uint[2],
			new uint[2],
			new uint[2],
			new uint[2],
			new uint[2],
			new uint[2],
			new uint[2],
			new uint[2],
			new uint[2],
		};
		#endregion
	}
}

/*
 * Static hooks for counting untreated store transactions; as written, the check always returns
 * false and the three count methods change nothing.
 */
using PELDETRO.IAP;

namespace PELDETRO.IAP
{
	/// <summary>
	/// 今のところ何もしていない課金状態の判定
	/// 
	/// </summary>
	public static class StoreKitTransactionManager
	{
		public static bool IsUntreatedTransaction()
		{
			return false;
		}

		public static void IncrementUntreatedTransactionCount()
		{

		}

		public static void DecrementUntreatedTransactionCount()
		{

		}

		public static void ClearUntreatedTransactionCount()
		{

		}
	}
}

/*
 * Parses a two-element array into a class code and StartDashEndTime, an unsigned 64-bit value; a
 * negative element makes Convert.ToUInt64 throw OverflowException.
 */
namespace PELDETRO.Net
{
	public class RocStartDash : IMsgPack
	{
		public int ClassCode { get; protected set; }  // 10049		START_DASH_RETURN	ダッシュ用のリターン
		public ulong StartDashEndTime { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			StartDashEndTime = System.Convert.ToUInt64(obj[1]);
		}
	}
}

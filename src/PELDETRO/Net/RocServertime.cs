/*
 * Parses a two-element array into an integer class code and a 64-bit unsigned server time.
 */
namespace PELDETRO.Net
{
	public class RocServertime : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public ulong ServerTime { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			// Convert.ToUInt64 throws OverflowException for a negative value.
			ServerTime = System.Convert.ToUInt64(obj[1]);
		}
	}
}

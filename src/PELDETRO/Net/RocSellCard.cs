/*
 * Reads a four-element array: three integer fields by position, then the nested array at position
 * 3 converted to int[] for CardIndexes.
 */
namespace PELDETRO.Net
{
	public class RocSellCard : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int Yp { get; protected set; }
		public int NowNumCard { get; protected set; }
		public int[] CardIndexes { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			Yp = System.Convert.ToInt32(obj[1]);
			NowNumCard = System.Convert.ToInt32(obj[2]);
			// Element 3 must be an object[]; any other type becomes null through the as cast
			// before it reaches the helper.
			CardIndexes = MsgPackHelper.ParseToPrimitiveArray<int>(obj[3] as object[]);
		}
	}
}

/*
 * Parses a five-element array into a card list and three int arrays, OrderUser, OrderPower and
 * OrderCost, each converted from a nested array. Nothing here links the order arrays to Cards, so
 * any pairing between them is left to the caller.
 */
namespace PELDETRO.Net
{
	public class RocStartingMembers : IMsgPack
	{
		public int ClassCode { get; protected set; }  // 5500	VERSUS_STARTING_MEMBERS_RETURN	versus_starting_members
		public RocCard[] Cards { get; protected set; }
		public int[] OrderUser { get; protected set; }
		public int[] OrderPower { get; protected set; }
		public int[] OrderCost { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			Cards = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
			OrderUser = MsgPackHelper.ParseToPrimitiveArray<int>(obj[2] as object[]);
			OrderPower = MsgPackHelper.ParseToPrimitiveArray<int>(obj[3] as object[]);
			OrderCost = MsgPackHelper.ParseToPrimitiveArray<int>(obj[4] as object[]);
		}
	}
}

/*
 * Parses a three-element array into a class code, the gacha template id and RemainReplenishCount,
 * each converted with Convert.ToInt32 in fixed order.
 */
namespace PELDETRO.Net
{
	public class RocStepGachaBoxReplenish : IMsgPack
	{
		public int ClassCode { get; protected set; }

		public int GachaTemplateId { get; protected set; }
		public int RemainReplenishCount { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			GachaTemplateId = System.Convert.ToInt32(obj[1]);
			RemainReplenishCount = System.Convert.ToInt32(obj[2]);
		}
	}
}

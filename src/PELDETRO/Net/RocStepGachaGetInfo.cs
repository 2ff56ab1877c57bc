/*
 * Parses a two-element array into a class code and a list of RocStepGachaInfo entries built from
 * the nested array at position 1.
 */
namespace PELDETRO.Net
{
	public class RocStepGachaGetInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public RocStepGachaInfo[] StepGachaInfoList { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			StepGachaInfoList = MsgPackHelper.ParseArrayList<RocStepGachaInfo>(obj[1] as object[]);
		}
	}
}

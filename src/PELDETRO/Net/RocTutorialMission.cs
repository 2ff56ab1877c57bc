/*
 * Parses a three-element array: a class code, a list of RocFowardInning built from the nested
 * array at position 1, and one RocItemGachaExecDrawLots that is created fresh on each Parse and
 * filled by its own Parse from element 2.
 */
namespace PELDETRO.Net
{
	public class RocTutorialMission : IMsgPack
	{
		public int ClassCode { get; protected set; }  // 1200 TUTORIAL_RETURN リターン
		public RocFowardInning[] FowardInning { get; protected set; }
		public RocItemGachaExecDrawLots ItemGachaExecDrawLots { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			FowardInning = MsgPackHelper.ParseArrayList<RocFowardInning>(obj[1] as object[]);
			ItemGachaExecDrawLots = new RocItemGachaExecDrawLots();
			ItemGachaExecDrawLots.Parse(obj[2] as object[]);
		}
	}
}

/*
 * Parses a two-element array into a class code and the RocTeamColor entries built from the nested
 * array at position 1.
 */
namespace PELDETRO.Net
{
	public class RocTeamColorList : IMsgPack
	{
		public int ClassCode { get; protected set; }  // 5130 TEAM_COLOR_LIST_RETURN
		public RocTeamColor[] TeamColors { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			TeamColors = MsgPackHelper.ParseArrayList<RocTeamColor>(obj[1] as object[]);
		}
	}
}

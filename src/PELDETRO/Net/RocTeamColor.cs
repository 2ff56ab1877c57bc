/*
 * Parses one team color entry from a three-element array: class code, color id, and
 * InvocationRate, which the field comment gives in percent, so 25 means 25%.
 */
namespace PELDETRO.Net
{
	public class RocTeamColor : IMsgPack
	{
		public int ClassCode { get; protected set; }  // 5131 TEAM_COLOR_RETURN
		public int TeamColorId { get; protected set; }  // 	チームカラー識別ID
		public int InvocationRate { get; protected set; }  // カラー出現率(単位%)

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			TeamColorId = System.Convert.ToInt32(obj[1]);
			InvocationRate = System.Convert.ToInt32(obj[2]);
		}
	}
}

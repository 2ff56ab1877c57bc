/*
 * Parses one skill from a six-element array: class code, id and level, then two int arrays taken
 * from the nested arrays at positions 3 and 4, then the skill index at position 5.
 */
namespace PELDETRO.Net
{
	public class RocSkill : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int SkillId { get; protected set; }
		public int SkillLevel { get; protected set; }
		public int[] Values { get; protected set; }  // WIツール(折れ線グラフ)準拠
		public int[] ReactionSpeeds { get; protected set; }  // ALツール(バーフェース)準拠
		public int SkillIndex { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			SkillId = System.Convert.ToInt32(obj[1]);
			SkillLevel = System.Convert.ToInt32(obj[2]);
			// Values and ReactionSpeeds each need an object[] element; the as cast turns any other
			// type into null.
			Values = MsgPackHelper.ParseToPrimitiveArray<int>(obj[3] as object[]);
			ReactionSpeeds = MsgPackHelper.ParseToPrimitiveArray<int>(obj[4] as object[]);
			SkillIndex = System.Convert.ToInt32(obj[5]);
		}
	}
}

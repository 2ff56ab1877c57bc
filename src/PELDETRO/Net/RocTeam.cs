/*
 * Parses a team profile from a twenty-eight-element array, positions 0 to 27, one property per
 * element in declaration order. Three elements, the team name, the owner name and the comment, are
 * UTF-8 byte arrays; SearchId and LeaderCardId are read as unsigned 64-bit values and the rest as
 * 32-bit ints. Parse must get the full array, since each property is read at a fixed index.
 */
namespace PELDETRO.Net
{
	public class RocTeam : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public string TeamName { get; protected set; }
		public string OwnerName { get; protected set; }
		public ulong SearchId { get; protected set; }
		public int NowCost { get; protected set; }
		public int MaxCost { get; protected set; }
		public int Level { get; protected set; }
		public int LeagueLevel { get; protected set; }
		public int AssignedLeague { get; protected set; }
		public int NumRank { get; protected set; }
		public int NumVictory { get; protected set; }
		public int NowNumFriend { get; protected set; }
		public int MaxNumFriend { get; protected set; }
		public int FunTeamId { get; protected set; }
		public int HomeTownId { get; protected set; }
		public int AlbumRate { get; protected set; }
		public int LeagueClass { get; protected set; }
		public string Comment { get; protected set; }
		public int LastLoginDate { get; protected set; }
		public int FriendStatus { get; protected set; }
		public int TeamPower { get; protected set; }
		public ulong LeaderCardId { get; protected set; }
		public int LeaderCardLevel { get; protected set; }
		public int AbExpCount { get; protected set; }
		public int LeaderCardSkill { get; protected set; }
		public int OwnerClass { get; protected set; }
		public int MaxOwnerClass { get; protected set; }
		public int MejorDay { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			// A name element that is not a byte[] becomes null through the as cast, and GetString
			// then throws ArgumentNullException.
			TeamName = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			OwnerName = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
			// Convert.ToUInt64 throws OverflowException for a negative element, and
			// Convert.ToInt32 does the same for values outside the int range.
			SearchId = System.Convert.ToUInt64(obj[3]);
			NowCost = System.Convert.ToInt32(obj[4]);
			MaxCost = System.Convert.ToInt32(obj[5]);
			Level = System.Convert.ToInt32(obj[6]);
			LeagueLevel = System.Convert.ToInt32(obj[7]);
			AssignedLeague = System.Convert.ToInt32(obj[8]);
			NumRank = System.Convert.ToInt32(obj[9]);
			NumVictory = System.Convert.ToInt32(obj[10]);
			NowNumFriend = System.Convert.ToInt32(obj[11]);
			MaxNumFriend = System.Convert.ToInt32(obj[12]);
			FunTeamId = System.Convert.ToInt32(obj[13]);
			HomeTownId = System.Convert.ToInt32(obj[14]);
			AlbumRate = System.Convert.ToInt32(obj[15]);
			LeagueClass = System.Convert.ToInt32(obj[16]);
			Comment = System.Text.Encoding.UTF8.GetString(obj[17] as byte[]);
			// LastLoginDate is read as a 32-bit int like the counters, not as the unsigned 64-bit
			// value that other messages use for times.
			LastLoginDate = System.Convert.ToInt32(obj[18]);
			FriendStatus = System.Convert.ToInt32(obj[19]);
			TeamPower = System.Convert.ToInt32(obj[20]);
			LeaderCardId = System.Convert.ToUInt64(obj[21]);
			LeaderCardLevel = System.Convert.ToInt32(obj[22]);
			AbExpCount = System.Convert.ToInt32(obj[23]);
			LeaderCardSkill = System.Convert.ToInt32(obj[24]);
			OwnerClass = System.Convert.ToInt32(obj[25]);
			MaxOwnerClass = System.Convert.ToInt32(obj[26]);
			// Element 27 is the last one read; any element after it is ignored.
			MejorDay = System.Convert.ToInt32(obj[27]);
		}
	}
}

/*
 * Identifies a raid's team as int values counting from Lions = 0.
 */
namespace PELDETRO.Raid
{
	/// <summary>
	/// どのチームのレイドか識別するための識別値
	/// </summary>
	public enum RaidTeamID : int{
		Lions = 0,
		Hawks,
		Fighters,
		Marines,
		Buffaloes,
		Eagles,
		Dragons,
		Swallows,
		Giants,
		Tigers,
		Carp,
		BayStars,
		Legends,
		DorbetorOriginal,
		
		/// <summary>
		/// Numbering continues from above, so AllCentral is 14.
		/// </summary>
		AllCentral,
		AllCentralEx,
		AllPacific,
		AllPacificEx,
		AllStars,
	}
}

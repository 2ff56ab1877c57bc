/*
 * Describes the scoreboard layout: a ScoreBoardScore holds the values for one cell, and ScoreBoard
 * fixes the row and side counts.
 */
using PELDETRO.Net;

public class ScoreBoardScore
{
	public ScoreBoard.Row Row;
    public ScoreBoard.AttackSide AttackSide;

	public int HitNum;
	public int ErrorNum;
	
	public int Score;

	public int Inning;
}

public static class ScoreBoard
{
	/// <summary>
	/// This equals the number of non-inning rows that follow Inning_12 in Row.
	/// </summary>
	public static readonly int ROW_OTHER_NUM = 3;
	
	/// <summary>
	/// 通常イニング数
	/// </summary>
	public static readonly int INNING_NORMAL_NUM = 9;
	
	/// <summary>
	/// 延長最大イニング数
	/// </summary>
	public static readonly int INNING_EXTEND_MAX = 12;
	
	public enum Row
	{
		Inning_1 = 0,
		Inning_2,
		Inning_3,
		Inning_4,
		Inning_5,
		Inning_6,
		Inning_7,
		Inning_8,
		Inning_9,
		Inning_10,
		Inning_11,
		Inning_12,
		
		TotalScore,
		HitNum,
		LostNum
	}
	
	
	public enum AttackSide
	{
		Top = 0,
		Bottom
	}
	
	/// <summary>
	/// Equals 2: one entry per half-inning side.
	/// </summary>
	public static readonly int AttackSideLength = (int)AttackSide.Bottom + 1;
}

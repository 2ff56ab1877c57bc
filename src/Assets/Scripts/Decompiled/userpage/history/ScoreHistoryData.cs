/*
 * Holds one score history record from the server and splits it into normal and premiere ScoreData,
 * built from league entries 0 and 1, with the raw record kept in OriginRO. GenerateDispInfo pairs
 * each league with the same league of another history record.
 */
using UnityEngine;

using PELDETRO.Net;

namespace PELDETRO.UserPage.History {
public class ScoreHistoryData
{
	// コンストラクタ.
	public ScoreHistoryData( PELDETRO.Net.RocPennantScoreHistory ro )
	{
		OriginRO						= ro;

		ScoreDataNormal					= new ScoreData( ro.League[ 0 ] );
		ScoreDataPremiere				= new ScoreData( ro.League[ 1 ] );
	}

	// プロパティ.
	public ScoreData ScoreDataNormal { get; private set; }
	public ScoreData ScoreDataPremiere { get; private set; }
	public PELDETRO.Net.RocPennantScoreHistory OriginRO { get; private set; }

	// メソッド.
	public void GenerateDispInfo( ScoreHistoryData compareData )
	{
		ScoreDataNormal.GenerateDispInfo( compareData.ScoreDataNormal );
		ScoreDataPremiere.GenerateDispInfo( compareData.ScoreDataPremiere );
	}
}
}

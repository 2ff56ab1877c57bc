/*
 * Keeps the present box header labels current. Awake subscribes to the present-list and
 * player-sync change events, Start fills the labels once from the network cache, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;


public class View_PresentBox_HUD : MCView
{

	//----------------------------------------------------------------------
	protected override void OnDestroy()
	{
		PELDETRO.Net.RocPresentList.DidChangeEvent	-= DidUpdateRO;
		PELDETRO.Net.RocPlayerSync.DidChangeEvent	-= DidUpdateRO;
		
		base.OnDestroy();
	}

	//----------------------------------------------------------------------
	void Awake()
	{
		InitInternalLabel();
		
		PELDETRO.Net.RocPresentList.DidChangeEvent	+= DidUpdateRO;
		PELDETRO.Net.RocPlayerSync.DidChangeEvent	+= DidUpdateRO;
	}
	
	void Start()
	{
		// The `as` casts give null when the cache lacks that entry or holds another type, and the
		// overloads below then skip the update.
		DidUpdateRO(YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocPresentList ] as PELDETRO.Net.RocPresentList );
		DidUpdateRO(YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocPlayerSync ] as PELDETRO.Net.RocPlayerSync );
	}

	void DidUpdateRO( PELDETRO.Net.RocPresentList ro )
	{
		if ( ro == null ) return;
		Labels[ "PGM_ListMaxNum"	].text	= ro.PresentTotalCount.ToString();
	}

	void DidUpdateRO( PELDETRO.Net.RocPlayerSync ro )
	{
		if ( ro == null ) return;
		// The format "#,0" adds group separators, so 1234567 shows as 1,234,567.
		Labels[ "PGM_YCNum"			].text	= ro.Yc.ToString( "#,0" );
		Labels[ "PGM_YPNum"			].text	= ro.Yp.ToString( "#,0" );
	}
}

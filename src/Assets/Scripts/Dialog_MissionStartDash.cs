using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// @brief ミッション ダッシュスタートダイアログ
/// </summary>
public class Dialog_MissionStartDash : MCView
{
	/// <summary>
	/// @brief 生成する
	/// </summary>
	public static Dialog_MissionStartDash Create( )
	{
		GameObject target = (GameObject)GameObject.Instantiate(Resources.Load("_Mission/Dialog_MissionStartDash"));
		Dialog_MissionStartDash view = target.GetComponent<Dialog_MissionStartDash>();
		// Create does not initialise. Labels are filled in Start, which Unity calls later.
		return view;
	}
	/// <summary>
	/// @brief 初期化する
	/// </summary>
	void Start()
	{
		this.InitInternalLabel();
		RocPlayerSync sync = YTSApp.SharedInstance.MyUser.Info.Static;
		// Ticks 0 plus the limit in seconds, shown as mm:ss. Hours are dropped: 125 shows "02:05",
		// and so does 3725.
		DateTime dt = new DateTime( 0 ).AddSeconds( sync.StartDashTimeLimit );
		this.Labels["PGM_Timer"].text = dt.ToString("mm:ss");
	}
	/// <summary>
	/// @brief ボタンを押した関数
	/// </summary>
	void DidTap()
	{
		GameObject.Destroy(gameObject);
	}
}

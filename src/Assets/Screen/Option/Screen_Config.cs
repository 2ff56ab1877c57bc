/*
 * Runs the settings screen: it shows the team abbreviation, sends a valid two-character
 * replacement to the server, opens child views for data change, push notifications and protect
 * card, and shows a YC detail dialog. Start hooks callbacks onto the shared Dock and replaces
 * global physics gravity, and OnDestroy undoes both, so the two work as a pair. Each frame, Update
 * turns gyro gravity or arrow keys into a push on m_ball, which is then snapped onto the nearest
 * of a fixed set of line segments.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.Net;
using PELDETRO.Config.Notification;
using PELDETRO.Config.ProtectCard;

public class Screen_Config : MCView
{
	public UISysFontLabel	TeamNameLabel;

	public GameObject		ViewChangeDataPrefab;
	public GameObject		ViewNotificationSettingPrefab;
	public GameObject		ViewProtectCardPrefab;

	public GameObject		m_ball;

	Vector2					m_gyroPosition;
	Vector2					m_gyroPositionOld;
	bool					m_bStarted;
	Vector3					m_defaultGravity;

	/// <summary>
	/// Unhooks the dock handlers that Start registered and restores the gravity Start saved.
	/// </summary>
	protected override void OnDestroy() {
		var wk_dock = Dock.SharedInstance;
		if (wk_dock != null) {
			wk_dock.IsValidGoToDelegate = null;
			wk_dock.DidGoToErrorEvent -= DidDockGoToError;
			wk_dock.WillChangeSubMenuOpenEvent -= WillChangeDockSubMenuOpenEvent;
		}

		// Gyro系左の後始末
		Physics.gravity = m_defaultGravity;

		base.OnDestroy ();
	}

	void Start ()
	{
		// 入力の初期化
		InitInternalLabel ();
		InitInternalSprite ();
		InitInternalButton ();
		RemoveButton ("DebugMenuButton");

		var wk_dock = Dock.SharedInstance;
		wk_dock.IsValidGoToDelegate = IsValidGoToScene;
		wk_dock.DidGoToErrorEvent += DidDockGoToError;
		wk_dock.WillChangeSubMenuOpenEvent += WillChangeDockSubMenuOpenEvent;

		// 表示系
		TeamNameLabel.Text = YTSApp.SharedInstance
			.MyUser.Info.Static.AbbreviatedTeamName;
		DidSubmitInput ();

		// Gravity is a global setting that affects every physics body, so it is saved here before
		// it is overridden.
		m_defaultGravity = Physics.gravity;
		Physics.gravity = Vector3.forward * -5.0f;
		Sprites["Ball"].gameObject.SetActive(false);

		// DidTapChangeName ignores taps until this flag is set.
		m_bStarted = true;
	}

	/// <summary>
	/// Accepts only a non-empty, exactly two-character name that differs from the stored
	/// abbreviation; with "AB" stored, "AB" and "ABC" are rejected and "XY" is accepted.
	/// </summary>
	bool CanChangeTeamName(string newName)
	{
		string oldName = YTSApp.SharedInstance.MyUser.Info.Static.AbbreviatedTeamName;
		if (string.IsNullOrEmpty (newName)) {
			return false;
		}
		if (newName.Length != 2) {
			return false;
		}
		if (newName == oldName) {
			return false;
		}
		return true;
	}

	void DidSubmitInput()
	{
		var str = TeamNameLabel.Text;
		Buttons ["ChangeButton"].SetEnable (CanChangeTeamName (str));
	}

	void DidTapChangeName()
	{
		if (!m_bStarted) { return; }

		var str = TeamNameLabel.Text;
		if (!CanChangeTeamName (str)) { return; }

		// A name that fails the word check shows a localized error and stops before any request is
		// sent.
		if (PELDETRO.StartEditHelper.IsNgWord(str)) {
			CommonDialogFactory.CreateSystemWithClose ().Init (
				Localization.instance ["CONFIG_SHORTNAME_ERROR"],
				() => {
			});
			return;
		}

		// Buttons stay disabled while the request is in flight; the callback turns them back on
		// even when the request fails.
		IsEnableButton = false;

		// チーム名のリクエストユーザー
		ReqApiUpdateAbbreviatedTeamName api_req =
			NetCommand.REQ_API_UPDATE_ABBREVIATED_TEAM_NAME.ToRequest () as ReqApiUpdateAbbreviatedTeamName;;
		api_req.abbreviated_team_name = WWW.EscapeURL(str);
		api_req.ConnectToServer (delegate(NetResponse obj) {
			IsEnableButton = true;
			if (!obj.IsError)
			{
				// 略称更新済み
				DidSubmitInput();
			}
		});
	}

	void DidTapChangeData()
	{
		var wk_go = MCUIManager.CreateChild (this.gameObject, ViewChangeDataPrefab);
		var wk_script = wk_go.GetComponent<View_Config_DataChange> ();
		// Lets the child view tell this screen to reload the label from the stored abbreviation.
		wk_script.DidChangeTeamName = DidChangeTeamName;
		wk_script.Init ();
	}

	// プッシュ通知関連
	void DidTapPushNotification()
	{
		var wk_go = MCUIManager.CreateChild (this.gameObject, ViewNotificationSettingPrefab);
		var wk_script = wk_go.GetComponent<View_Config_PushNotification> ();
		wk_script.Init ();
	}
	
	//ProtectCard
	void DidTapChangeProtectCard()
	{
		var wk_go = MCUIManager.CreateChild (this.gameObject, ViewProtectCardPrefab);
		var wk_script = wk_go.GetComponent<View_Config_ProtectCard> ();
		wk_script.Init ();
	}

	void DidChangeTeamName()
	{
		TeamNameLabel.Text = YTSApp.SharedInstance
			.MyUser.Info.Static.AbbreviatedTeamName;
	}

	void DidTapCheckYC()
	{
		ReqApiScmGetYcDetail api_req =
			NetCommand.REQ_API_SCM_GET_YC_DETAIL.ToRequest () as ReqApiScmGetYcDetail;
		// Errors show nothing here; a success without a usable RocYcDetail shows the
		// invalid-response dialog instead.
		api_req.ConnectToServer(delegate(NetResponse res) {
			if (res.IsError) {
				return;
			}
			RocYcDetail received = res.ResultObjects.Find(
				i => i.Key == ServerClassCode.RocYcDetail).Value as RocYcDetail;
			if (received == null) {
				YTSNetManager.DispInvalidROErrorDialog (delegate {});
				return;
			}
			View_Dialog_YC_Check.Open(received.YcPaid, received.YcFree);
		});
	}

	// Gyro系
	void Update()
	{
		if (m_ball == null) {
			return;
		}

		float	fx = 0.0f;
		float	fy = 0.0f;
		
		// Gyro gravity drives the ball. Without a gyro, arrow keys give unit pushes, with right
		// winning over left and down winning over up.
		if (Input.gyro.enabled) {
			Vector3	wk_gyroAcc = Input.gyro.gravity;
			fx = wk_gyroAcc.x;
			fy = wk_gyroAcc.y;
		}
		else {
			// 左右キー
			if (UnityEngine.Input.GetKey(KeyCode.RightArrow)) {
				fx = 1;
			}
			else if (UnityEngine.Input.GetKey(KeyCode.LeftArrow)) {
				fx = -1;
			}
			
			// 上下キー
			if (UnityEngine.Input.GetKey(KeyCode.DownArrow)) {
				fy = -1;
			}
			else if (UnityEngine.Input.GetKey(KeyCode.UpArrow)) {
				fy = 1;
			}
		}

		GyroBallUpdate (new Vector2(fx,fy));
	}

	/// <summary>
	/// Adds 0.96 of last frame's displacement as momentum, then snaps the result. From (0,-104) to
	/// (10,-104) with input (1,0), vec becomes (10.6,0) and the candidate (20.6,-104) stays on that
	/// plate.
	/// </summary>
	void GyroBallUpdate(Vector2 vec)
	{
		// ちょっとだけ加速足す
		vec += (m_gyroPosition - m_gyroPositionOld) * 0.96f;
		m_gyroPositionOld = m_gyroPosition;

		m_gyroPosition = GyroPoint(m_gyroPosition + vec);
		m_ball.transform.localPosition = m_gyroPosition;
	}

	/// <summary>
	/// Picks the closest projection among the four outer edges and four inner plates; on equal
	/// distance the later segment wins. With P=(0,300), the top edge gives (0,338) at distance 38,
	/// which beats the y=114 plate at 186.
	/// </summary>
	Vector2 GyroPoint(Vector2 P)
	{
		Vector2 A = new Vector2(-277, 338);
		Vector2 B = new Vector2(277, 338);
		Vector2 C = new Vector2(277, -350);
		Vector2 D = new Vector2(-277, -350);

		var points = new [] {
			NearestPoint(A, B, P), // 上辺
			NearestPoint(B, C, P), // 右辺
			NearestPoint(C, D, P), // 下辺
			NearestPoint(D, A, P), // 左辺
			
			// あと内部板全部
			NearestPoint(new Vector2(-277, -104), new Vector2(277, -104), P),
			NearestPoint(new Vector2(-277, 114), new Vector2(277, 114), P),
			NearestPoint(new Vector2(-277, -200), new Vector2(277, -200), P),
			NearestPoint(new Vector2(0, -104), new Vector2(0, -350), P),
		};

		var nearestIndex = 0;
		for (int i = 1; i < points.Length; ++i) {
			if (Vector2.Distance (points [i], P) > 
				Vector2.Distance (points [nearestIndex], P)) {
				continue;
			}
			nearestIndex = i;
		}
		return points [nearestIndex];
	}

	/// <summary>
	/// Projects P onto the segment, where t is AP·AB over |AB|², and clamps to the endpoints; with
	/// A=(-277,-104), B=(277,-104) and P=(0,0), t=0.5 gives (0,-104).
	/// </summary>
	Vector2 NearestPoint(Vector2 A, Vector2 B, Vector2 P)
	{
		// Nearest Point
		Vector2   AB;
		AB.x  = B.x - A.x;
		AB.y  = B.y - A.y;
		
		Vector2   AP;
		AP.x  = P.x - A.x;
		AP.y  = P.y - A.y;
		
		float   t = (AB.x * AP.x + AB.y * AP.y) / (AB.x * AB.x + AB.y * AB.y);
		
		if(t <= 0f) {
			return A;
		}
		if (t >= 1f) {
			return B;
		}
		
		Vector2   S;
		S.x = A.x + t * AB.x;
		S.y = A.y + t * AB.y;
		
		return S;
	}

	/// <summary>
	/// Start and OnDestroy subscribe and unsubscribe this same method.
	/// </summary>
	void DidDockGoToError()
	{
	}
	
	void WillChangeDockSubMenuOpenEvent(bool bOpen)
	{
	}
	
	/// <summary>
	/// Approves every dock navigation at once.
	/// </summary>
	void IsValidGoToScene(System.Action<bool> callback)
	{
		callback (true);
	}
}

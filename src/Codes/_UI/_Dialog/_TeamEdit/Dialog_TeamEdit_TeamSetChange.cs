/*
 * Lets the player choose which of three team sets feeds the Main, OwnerVS and Raid order types.
 * From here the player can switch the set being edited at once, send a new order-type assignment
 * to the server, or hand off to the copy dialog. Create instantiates the prefab, and the caller
 * then calls Init, which the Start coroutine waits for before it wires up labels and buttons.
 * Picks are staged in m_setTypeList and compared with the user's OrderSetInfo to decide whether
 * anything changed. Each way out goes through CloseDialog, which passes a flag to the Init
 * callback and then destroys the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_TeamEdit_TeamSetChange : MCView
{
	public GameObject RootGo;

	private TeamEditData m_commonData = null;
	private Action<bool> m_didEnd = null;
	private int m_setSourceIndex = 0;
	/// <summary>
	/// One source-set index per order type, indexed by the int value of OrderSetInfo.SetType; Main,
	/// Raid and OwnerVS fill all three slots.
	/// </summary>
	private readonly int[] m_setTypeList = new int[ 3 ];

	public static Dialog_TeamEdit_TeamSetChange Create()
	{
		GameObject prefab = UnityEngine.Resources.Load("_TeamEdit/_Dialog/Dialog_TeamEdit_TeamSetChange") as GameObject;
		GameObject go = GameObject.Instantiate(prefab) as GameObject;

		return go.GetComponent<Dialog_TeamEdit_TeamSetChange>();
	}
	protected override void OnDestroy()
	{
		m_didEnd = null;

		base.OnDestroy();
	}
	public void Init( TeamEditData commonData, Action<bool> didEnd )
	{
		m_commonData = commonData;
		m_didEnd = didEnd;

		// Index of the team set being edited; PGM_SourceType shows it and the source picker opens
		// on it.
		m_setSourceIndex = m_commonData.NowSetSourceType.ToSourceIndex();

		OrderSetInfo orderSetInfo = YTSApp.SharedInstance.MyUser.OrderSetInfo;
		// Each slot starts as the user's current assignment, so IsChange starts false and the
		// change button starts disabled.
		m_setTypeList[ ( int )OrderSetInfo.SetType.Main ] = orderSetInfo.GetSourceTyoeOf( OrderSetInfo.SetType.Main ).ToSourceIndex();
		m_setTypeList[ ( int )OrderSetInfo.SetType.Raid ] = orderSetInfo.GetSourceTyoeOf( OrderSetInfo.SetType.Raid ).ToSourceIndex();
		m_setTypeList[ ( int )OrderSetInfo.SetType.OwnerVS ] = orderSetInfo.GetSourceTyoeOf( OrderSetInfo.SetType.OwnerVS ).ToSourceIndex();
	}
	private IEnumerator Start()
	{
		// Create returns before Init runs, so Start polls each frame until Init has supplied the
		// edit data.
		while( this.m_commonData == null )
		{
			yield return null;
		}

		InitInternalLabel();
		InitInternalButton();

		UpdateLabels();
		UpdateButtonEnable();
	}
	private void UpdateLabels()
	{
		string setLabel = Localization.instance[ "TEAMEDIT_TEAMSET_COPY_SetLabel" ];
		// Indices are zero-based, so index 0 is shown as the set label followed by 1.
		this.Labels[ "PGM_SourceType" ].text = setLabel + ( 1 + m_setSourceIndex );
		this.Labels[ "PGM_SetType1" ].text = setLabel + ( 1 + m_setTypeList[ ( int )OrderSetInfo.SetType.Main ] );
		// PGM_SetType2 shows the OwnerVS slot and PGM_SetType3 the Raid slot, which is not the
		// enum's order.
		this.Labels[ "PGM_SetType2" ].text = setLabel + ( 1 + m_setTypeList[ ( int )OrderSetInfo.SetType.OwnerVS ] );
		this.Labels[ "PGM_SetType3" ].text = setLabel + ( 1 + m_setTypeList[ ( int )OrderSetInfo.SetType.Raid ] );
	}
	private void UpdateButtonEnable()
	{
		this.Buttons[ "ChangeButton" ].SetEnable( this.IsChange );
	}
	private bool IsChange
	{
		get
		{
			// ひとつでもチームを変更している場合はtrueにする
			OrderSetInfo orderSetInfo = YTSApp.SharedInstance.MyUser.OrderSetInfo;
			// True when any slot differs from what OrderSetInfo holds now; picking a set and then
			// picking the original back makes it false again.
			if( m_setTypeList[ ( int )OrderSetInfo.SetType.Main ] != orderSetInfo.GetSourceTyoeOf( OrderSetInfo.SetType.Main ).ToSourceIndex()
				|| m_setTypeList[ ( int )OrderSetInfo.SetType.Raid ] != orderSetInfo.GetSourceTyoeOf( OrderSetInfo.SetType.Raid ).ToSourceIndex()
				|| m_setTypeList[ ( int )OrderSetInfo.SetType.OwnerVS ] != orderSetInfo.GetSourceTyoeOf( OrderSetInfo.SetType.OwnerVS ).ToSourceIndex() )
			{
				return true;
			}

			return false;
		}
	}
	private void DidTapChangeSetSource()
	{
		// Opens a three-entry picker on the current source. A negative index is ignored, and
		// picking the same set does nothing.
		View_DialogStringSelector.Open(
			SelectStrings,
			Localization.instance[ "TEAMEDIT_TEAMSET_CHANGE_TitleSrc" ],
			( index ) => {
				// 変更された
				if( index >= 0 )
				{
					if( this.m_setSourceIndex != index )
					{
						// Unlike the order-type pickers, this applies at once: the edit data
						// switches source, a result message is shown and the dialog closes with
						// true.
						m_setSourceIndex = index;

						// ここで変更する
						m_commonData.ChangeSetSourceType( ( TeamSet.SetSourceType )m_setSourceIndex );

						// ここで変更完了メッセージ
						CommonDialogFactory.CreateSystemWithClose().Init(
							Localization.instance[ "TEAMEDIT_TEAMSET_CHANGE_ResutMessage" ],
							null);

						// 最上位へ戻る
						this.CloseDialog( true );
					}
				}
			},
			m_setSourceIndex
			);
	}
	private void DidTapChangeSetTypeMain()
	{
		this.DidTapChangeSetType( ( int )OrderSetInfo.SetType.Main );
	}
	private void DidTapChangeSetTypeRaid()
	{
		this.DidTapChangeSetType( ( int )OrderSetInfo.SetType.Raid );
	}
	private void DidTapChangeSetTypeOwnerVS()
	{
		this.DidTapChangeSetType( ( int )OrderSetInfo.SetType.OwnerVS );
	}

	/// <summary>
	/// Shared by the three order-type buttons, with typeIndex as the SetType's int value. Picks are
	/// only staged here and refresh the labels and the change button; nothing is sent until
	/// DidTapDecide.
	/// </summary>
	private void DidTapChangeSetType( int typeIndex )
	{
		View_DialogStringSelector.Open(
			SelectStrings,
			Localization.instance[ "TEAMEDIT_TEAMSET_CHANGE_TitleDest" ],
			( index ) => {
				// 変更された
				if( index >= 0 )
				{
					if( m_setTypeList[ typeIndex ] != index )
					{
						m_setTypeList[ typeIndex ] = index;								

						this.UpdateLabels();
						this.UpdateButtonEnable();
					}
				}
			},
			m_setTypeList[ typeIndex ]
			);
	}
	private void DidTapDecide()
	{
		if( !this.IsChange )
		{
			return;
		}

		// Fields set0, set1 and set2 each collect the order types assigned to that team set, as a
		// bitwise OR of their server values. Example: Main and OwnerVS on set 0 and Raid on set 2
		// give set0 = Main | OwnerVS values, set1 = 0 and set2 = the Raid value.
		ReqApiChangeOrderSet request = NetCommandExtension.ToRequest( NetCommand.REQ_API_CHANGE_ORDER_SET ) as ReqApiChangeOrderSet;

		// Start from zero so the fields hold only the bits ORed in below.
		request.set0 = 0;
		request.set1 = 0;
		request.set2 = 0;

		// Enum.GetValues visits every SetType, and each one's int value is used as an index into
		// m_setTypeList.
		foreach( OrderSetInfo.SetType setType in Enum.GetValues( typeof( OrderSetInfo.SetType ) ) )
		{
			switch( m_setTypeList[ ( int )setType ] )
			{
				case 0:
					request.set0 |= ( int )setType.ToServerValue();
					break;
				case 1:
					request.set1 |= ( int )setType.ToServerValue();
					break;
				case 2:
					request.set2 |= ( int )setType.ToServerValue();
					break;
				default:
					break;
			}
		}

		// 非表示にする
		MCUIManager.SharedInstance.LockInput = true;

		// Moving the dialog 3000 units up takes it off screen while the request runs, and input
		// stays locked until the response.
		this.transform.Translate( 0.0f, 3000.0f, 0.0f );

		request.ConnectToServer( new Action<NetResponse>( ( res ) => {
			MCUIManager.SharedInstance.LockInput = false;
			// On error the dialog moves back and stays open with its staged picks.
			if( res.IsError )
			{
				// 表示に戻す
				this.transform.Translate( 0.0f, -3000.0f, 0.0f );
				return;
			}

			// ここで変更完了メッセージ
			CommonDialogFactory.CreateSystemWithClose().Init(
				Localization.instance[ "TEAMEDIT_TEAMSET_CHANGE_ResutMessage" ],
				null);

			// 最上位へ戻る
			this.CloseDialog( false );

		}) );
	}
	/// <summary>
	/// Hides this dialog while the copy dialog is open. If the copy ran, RootGo is deactivated and
	/// EndCopyDialog closes after a short delay; either way the position is restored.
	/// </summary>
	private void DidTapCopy()
	{
		// 非表示にする
		this.transform.Translate( 0.0f, 3000.0f, 0.0f );

		Dialog_TeamEdit_TeamSetCopy.Create().Init( m_commonData, ( bool bExec ) => {
			if( bExec )
			{
				this.RootGo.SetActive( false );
				StartCoroutine( this.EndCopyDialog() );
			}

			// 表示に戻す
			this.transform.Translate( 0.0f, -3000.0f, 0.0f );
		} );
	}
	private IEnumerator EndCopyDialog()
	{
		// コピー直後に表示がちらつくので、遅延させる
		yield return new WaitForSeconds( 0.05f );

		this.CloseDialog( true );		
	}
	private void DidTapBack()
	{
		if( this.IsDestroyed ) {
			return;
		}

		this.CloseDialog( false );
	}
	/// <summary>
	/// Returns at once if no callback is set or OnDestroy cleared it; otherwise the callback runs
	/// before the GameObject is destroyed.
	/// </summary>
	private void CloseDialog( bool bNeedTop )
	{
		if( m_didEnd == null )
		{
			return;
		}

		m_didEnd( bNeedTop );

		Destroy( this.gameObject );
	}
	/// <summary>
	/// Builds a new array of the three localized set names on each call, so a picker index maps
	/// straight to set index 0, 1 or 2; the copy dialog uses it too.
	/// </summary>
	public static string[] SelectStrings
	{
		get
		{
			return new string[3] {
				Localization.instance[ "TEAMEDIT_TEAMSET_SelectSetLabel1" ],
				Localization.instance[ "TEAMEDIT_TEAMSET_SelectSetLabel2" ],
				Localization.instance[ "TEAMEDIT_TEAMSET_SelectSetLabel3" ],
			};
		}
	}
}

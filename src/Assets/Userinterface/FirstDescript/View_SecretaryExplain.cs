/*
 * Shows the explanation pages as a centered UIList with left, right and close buttons. Start hides
 * the buttons, locks input and waits until Init supplies the cache. InitList then creates one list
 * item per page and fills each item's UITexture from the cache, one at a time. After a short
 * Invoke delay, InitListEnd recenters the list, records the centered item and unlocks input. From
 * then on, Update re-evaluates the buttons whenever the spring motion has stopped on a new item. A
 * close tap sends the read flag, then EndProc clears the list and fires the owner's callback once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO.Net;
using PELDETRO;

/// <summary>秘書リセマラ.</summary>
public class View_SecretaryExplain:MCView
{
	/// <summary>リスト.</summary>
	public UIList List;

	/// <summary>キャッシュデータ.</summary>
	private SecretaryExplainCache m_cache;

	/// <summary>表示終了時.</summary>
	private System.Action m_didDispEnd;

	/// <summary>UIList用ドラッグコントローラ.</summary>
	private UIDraggablePanel m_uiDragPanel;

	/// <summary>UIList用Centerコントローラ.</summary>
	private UICenterOnChildEx m_uiCenter;

	/// <summary>リスト内、センターにあるリストアイテム格納用.</summary>
	private GameObject m_centerlistItem;

	/// <summary>パネルの動き制御用.</summary>
	private SpringPanel m_springPanel;

	/// <summary>リセマラの種別.</summary>
	public FirstDescriptType Type{ get; private set; }

	/// <summary>OnDestroy.</summary>
	protected override void OnDestroy()
	{
		m_cache=null;
		m_didDispEnd=null;

		base.OnDestroy();
	}

	/// <summary>初期化.</summary>
	/// <param name="type">秘書リセマラの種別.</param>
	/// <param name="cache">画像キャッシュ.</param>
	/// <param name="didDispEnd">表示終了時.</param>
	public void Init(FirstDescriptType type,SecretaryExplainCache cache,System.Action didDispEnd)
	{
		// Init can arrive after Start has begun, which is why Start polls m_cache.
		this.Type=type;
		m_cache=cache;
		m_didDispEnd=didDispEnd;
	}

	/// <summary>開始処理.</summary>
	/// <returns>コルーチン制御用.</returns>
	private IEnumerator Start()
	{
		this.InitInternalSprite();
		this.InitInternalButton();

		// リスト準備完了までボタンは非表示.
		Buttons["SlideButton_L"].gameObject.SetActive(false);
		Buttons["SlideButton_R"].gameObject.SetActive(false);
		Buttons["CloseButton"].gameObject.SetActive(false);

		// UIList用ドラッグコントローラ.
		m_uiDragPanel=NGUITools.FindInParents<UIDraggablePanel>(List.gameObject);
		// UIList用Centerコントローラ.
		m_uiCenter=List.gameObject.GetComponent<UICenterOnChildEx>();
		// Input stays locked until InitListEnd or a failed texture load releases it.
		MCUIManager.SharedInstance.LockInput=true;

		while(m_cache==null)
		{
			yield return null;
		}

		this.StartCoroutine(this.InitList());
	}

	/// <summary>リスト初期化.</summary>
	private IEnumerator InitList()
	{
		Tm_secretary_explain_list_list data=Type.GetTemplateData();

		// With no data or no pages, the view destroys itself without calling m_didDispEnd.
		if(data==null || data.PageLength <= 0)
		{
			// 無いので先行DL処理行かなかったのでしれっと死ぬ.
			GameObject.Destroy(gameObject);
			yield break;
		}

		// The image ID is 0-based and the sprite names are 1-based: ID 0 selects "Pose1".
		Sprites["Secretary_Large"].spriteName = "Pose" + (data.secretary_img_id+1).ToString();
		GameObject listItemPrefab=Resources.Load("_FirstDescript/ListItem_SecretaryExplain") as GameObject;
		UIListItem listItem;

		foreach(var pageID in data.PageIDList)
		{
			if(this.IsDestroyed == true)
			{
				yield break;
			}

			// The item is created before its texture loads. Because the load coroutine is awaited,
			// listItem still refers to this item when the callback runs.
			listItem=List.CreateItem(listItemPrefab);

			List.Reposition(true);

			// 全部位置が必要なのでまとめてキャッシュから読込.
			yield return this.StartCoroutine(m_cache.LoadTexture(pageID,(tex)=>
			{
				if(this.IsDestroyed == true)
				{
					return;
				}

				if(tex==null)
				{
					// A missing texture ends the view through EndProc and releases the input lock.
					this.EndProc();

					MCUIManager.SharedInstance.LockInput=false;
					return;
				}

				// OK.
				UITexture uiTex=listItem.GetComponentInChildren<UITexture>();
				uiTex.mainTexture=tex;
				uiTex.mainTexture.wrapMode=TextureWrapMode.Clamp;
			}));
		}

		// reposition内でInvoke予約しているのでInvokeでまつことにする.
		this.Invoke("InitListEnd",0.2f);
	}

	/// <summary>リスト初期化時の終了処理.</summary>
	private void InitListEnd()
	{
		m_uiCenter.Recenter();
		m_centerlistItem=m_uiCenter.centeredObject;

		// ボタン有効化.
		CheckEnableButton();

		// ロック解除.
		MCUIManager.SharedInstance.LockInput=false;
	}

	/// <summary>ボタンの有効・無効チェック.</summary>
	private void CheckEnableButton()
	{
		Buttons["SlideButton_L"].gameObject.SetActive(true);
		Buttons["SlideButton_R"].gameObject.SetActive(true);

		// Example with 3 items: index 0 hides Left and shows Right; index 2 hides Right and shows
		// Close. Close appears only on the last page.
		int idx=this.GetCenterItemIndexInList();

		if(idx <= 0)
		{
			Buttons["SlideButton_L"].gameObject.SetActive(false);
		}

		if(List.Items.Count-1 <= idx)
		{
			Buttons["SlideButton_R"].gameObject.SetActive(false);
		}

		Buttons["CloseButton"].gameObject.SetActive(List.Items.Count-1 == idx);
	}

	/// <summary>リスト内センターアイテムインデクス取得.</summary>
	/// <returns>-1が現れたら確実に間違っている.</returns>
	private int GetCenterItemIndexInList()
	{
		// FindIndex gives -1 when the centered object is not a list item, which hides the Left
		// button.
		UIListItem item=m_uiCenter.centeredObject.GetComponent<UIListItem>();
		return List.Items.FindIndex((i)=>
		{
			return i == item;
		});
	}

	/// <summary>カーソルボタンタップ時（右）.</summary>
	private void DidTapCursorR()
	{
		this.DidTapCursour(1);;
	}
	/// <summary>カーソルボタンタップ時（左）.</summary>
	private void DidTapCursorL()
	{
		this.DidTapCursour(-1);
	}

	/// <summary>カーソルボタンタップ時.</summary>
	/// <param name="addIndex">カーソルの方向。1＝右へ、-1＝左へ.</param>
	private void DidTapCursour(int addIndex)
	{
		// Input stays locked until DidTapCursourProc finishes moving the list.
		MCUIManager.SharedInstance.LockInput=true;
		this.StartCoroutine(DidTapCursourProc(addIndex));
	}

	/// <summary>カーソルボタンタップ時（処理本体）.</summary>
	/// <param name="addIndex">カーソルの方向。1＝右へ、-1＝左へ.</param>
	private IEnumerator DidTapCursourProc(int addIndex)
	{
		// The target is clamped to the list: pressing right on the last of 3 items gives 3, which
		// becomes 2.
		int idx=this.GetCenterItemIndexInList() + addIndex;

		if(idx < 0)
		{
			idx=0;
		}
		else if(List.Items.Count <= idx)
		{
			idx=List.Items.Count-1;
		}

		float moveTime=1.0f;
		// The recenter is followed by a fixed wait of 1.1 seconds, then by a wait until Update has
		// found the SpringPanel.
		m_uiCenter.Recenter(List.Items[idx].gameObject,8.0f);

		yield return new WaitForSeconds(moveTime + 0.1f);

		while(m_springPanel == null)
		{
			yield return null;
		}

		// 挙動がおかしいので強制的に止める。本来はDidEndEventを使って行うがあまりチーム的に好ましくない挙動。
		if(m_springPanel.enabled)
		{
			Debug.LogWarning("[Scretary Explain] Forced Stop Panel !!");
			m_springPanel.enabled=false;
		}

		MCUIManager.SharedInstance.LockInput=false;
	}

	/// <summary>終了タップ時.</summary>
	private void DidTapEnd()
	{
		if(this.IsDestroyed)
		{
			return;
		}

		// 終了する前に既読処理を入れる.
		ReqApiUpdateSecretaryDescriptionReadFlg req=NetCommand.REQ_API_UPDATE_SECRETARY_DESCRIPTION_READ_FLG.ToRequest() as ReqApiUpdateSecretaryDescriptionReadFlg;
		req.secretary_description_read_flg=Type.GetFlag();



		req.ConnectToServer((res) =>
		{
			// On error the view stays open, and EndProc is not called.
			if(this.IsDestroyed || res.IsError)
			{
				return;
			}
			// 終了.
			this.EndProc();
		});

	}

	/// <summary>
	/// 処理終了時に必ず呼ばれる処理。終了タイミングはボタンを叩いたらではなく、演出や通信などが全て終わった後。
	/// </summary>
	private void EndProc()
	{
		// The callback is nulled after its first call, so repeated EndProc calls notify the owner
		// only once.
		List.ClearItems(true);

		if( m_didDispEnd != null )
		{
			m_didDispEnd();
			m_didDispEnd = null;
		}
	}

	/// <summary>カーソル制御.
	/// ※見えづらいけど、Buttonのみはbool制限をかけています.
	/// </summary>
	private void Update()
	{
		// Does nothing until InitListEnd has recorded the first centered item.
		if(m_uiCenter == null || m_centerlistItem==null)
		{
			return;
		}

		if(m_springPanel == null)
		{
			// GetComponent is retried every frame until the drag panel has a SpringPanel.
			m_springPanel=m_uiDragPanel.GetComponent<SpringPanel>();
		}

		if(m_springPanel != null)
		{
			if(m_springPanel.enabled==false)
			{
				// Buttons are re-evaluated only after the spring has stopped, and only when the
				// centered item changed.
				if(m_uiCenter.centeredObject != m_centerlistItem)
				{
					m_centerlistItem=m_uiCenter.centeredObject;
					this.CheckEnableButton();
				}
			}
		}
	}
}

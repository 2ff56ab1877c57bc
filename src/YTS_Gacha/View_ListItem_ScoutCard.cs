/*
 * Shows one winner-notice card. Init only stores the winner data and the return handler. Start
 * waits each frame until that data exists, then fills the labels and requests the card image, so
 * Init may come after the object is created. The image arrives through a callback that replaces
 * any earlier image under CardAnchor, and ReloadIcon requests it again. Tapping the card opens the
 * winner's user page with the return handler, which by default goes back to the scout scene.
 */
using System.Collections;
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// 画面上端の当選通知のカードビュー.
/// </summary>
public class View_ListItem_ScoutCard : YTSView
{
    public GameObject CardAnchor;

    /// <summary>ガチャで当てたカードのデータリスト.</summary>
    private RocGachaPrizeWinner m_ro;
    /// <summary>カード画像の追加.</summary>
    private GameObject m_card;
    /// <summary>
    /// ユーザー画面へ遷移するデリゲート.
    /// </summary>
    private Action<Action<bool>> m_willReturnUserPageDelegate;

    /// <summary>
    /// 事前破棄.
    /// </summary>
    protected override void OnDestroy()
    {
        m_willReturnUserPageDelegate = null;
        DestroyCard();
		base.OnDestroy ();
    }
    
    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="ro">カード情報.</param>
    public void Init(RocGachaPrizeWinner ro, Action<Action<bool>> customReturnProc=null)
    {
        m_ro = ro;
        // A null customReturnProc selects WillReturnUserPage, so the user page always receives a
        // non-null return handler.
        if( customReturnProc == null )
        {
            m_willReturnUserPageDelegate = WillReturnUserPage;
        }
        else
        {
            m_willReturnUserPageDelegate = customReturnProc;
        }
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    private IEnumerator Start()
    {
        // If Init is never called, Start keeps waiting and the labels stay unset.
        while(m_ro == null)
        {
            yield return null;
        }

		InitInternalLabel ();
		InitInternalSFLabel ();
		
        InitLabel(m_ro);
        InitIcon(m_ro);
    }

    /// <summary>
    /// Label系の初期化.
    /// </summary>
    /// <param name="ro">カード情報.</param>
    private void InitLabel(RocGachaPrizeWinner ro)
    {
        // The PlayerCard is built from the template ID only to read the name and rarity.
        PlayerCard player = new PlayerCard(ro.PlayersTemplateId);
		
        Labels["PGM_Name"].text = player.FullName;
        Labels["PGM_Rarity"].text = player.Rarity.GetFullName();

		// The team and owner labels are optional in the layout and are skipped when absent.
		if( SFLabels.ContainsKey("PGM_TeamName") )
		{
			SFLabels["PGM_TeamName"].Text = ro.TeamName;
		}

		if( SFLabels.ContainsKey("PGM_OwnerName") )
		{
			SFLabels["PGM_OwnerName"].Text = ro.OwnerName;
		}
    }

    /// <summary>
    /// カード画像をカードボタンへ追加.
    /// スカウトシーンで使用.
    /// </summary>
    private void InitIcon(RocGachaPrizeWinner ro)
    {
        // The image uses a card generated from the same template at GenerateMode.LevelMin.
        CardSmall.CreateForDetailButton(OwnPlayerCardFactory.Generate(ro.PlayersTemplateId, GenerateMode.LevelMin), delegate(CardSmall card) {
            if( IsDestroyed )
            {
                UnityEngine.Object.Destroy(card.gameObject);
                return;
            }
            
            // Destroying the previous image first means repeated ReloadIcon calls leave only the
            // latest card under the anchor.
            DestroyCard();
            
            m_card = card.gameObject;
            MCUIManager.AddChild(CardAnchor, m_card.gameObject);
        });
    }

    private void DestroyCard()
    {
        if(m_card != null)
        {
            UnityEngine.Object.Destroy(m_card);
            m_card = null;
        }
    }

    public void ReloadIcon()
    {
        if(m_ro != null)
        {
            InitIcon(m_ro);
        }
    }

    /// <summary>
    /// このボタンをクリックして、君の選手を表示させたユーザー画面へ遷移する.
    /// </summary>
    private void DidTapBody()
    {
        YTSScreenNavigator.SharedInstance.GoToSceneUserPage( m_ro.PlayerId, PELDETRO.UserType.PC, UserPageData.Mode.Profile, m_willReturnUserPageDelegate, delegate( bool bSuccess ) {});
    }

    /// <summary>
    /// ユーザー画面へ繊維するデリゲート.
    /// </summary>
    /// <param name="callback">Callback.</param>
    private void WillReturnUserPage(Action<bool> callback)
    {
        YTSScreenNavigator.SharedInstance.GoToSceneScout( callback );
    }
}

/*
 * A dialog shown after an item is used. It repeats the item's info with a finished message, and
 * for three recovery item types it offers a button that jumps to the matching scene. Init chooses
 * the return handler from UseType and stores it in m_didTapReturnDelegate, which DidTapReturn
 * calls. For any other type, the return button is hidden and the close button moved. EndProc calls
 * the optional didEnd callback and then destroys the dialog; closing, or a failed jump, both go
 * through it.
 */
using UnityEngine;
using PELDETRO;
using System;

public class Dialog_ItemUseResult : MCView
{
    #region field

    #endregion

    private Action m_didEnd;
    private Item m_item;

    #region LifeCycle

    public Dialog_ItemUseResult () { }

    /// <summary>
    /// Instantiates the prefab and returns its Dialog_ItemUseResult component; GetComponent returns
    /// null if the prefab lacks it.
    /// </summary>
    public static Dialog_ItemUseResult Create ()
    {
        // 生成
        var go = UnityEngine.Object.Instantiate ( UnityEngine.Resources.Load ( "_ItemList/Dialog_ItemUseResult" ) ) as GameObject;
        
        return go.GetComponent< Dialog_ItemUseResult > ();
    }

    protected override void OnDestroy ()
    {
        // The callback is cleared so a destroyed dialog no longer holds it.
        m_didEnd = null;
        base.OnDestroy ();
    }

    #endregion

    #region Event
    /// <summary>
    /// Set in Init only for the three recovery types; it stays null otherwise, and DidTapReturn
    /// then does nothing.
    /// </summary>
    private Action m_didTapReturnDelegate;

    public void Init ( View_ItemUseInfo sourceView, Action didEnd = null )
    {
        m_didEnd = didEnd;
        m_item = sourceView.Item;

        // 使ったアイテムの情報表示
        View_ItemUseInfo info = base.gameObject.AddComponent< View_ItemUseInfo >();
        info.Init ( sourceView );
        info.Labels [ "PGM_Message" ].text = string.Format ( Localization.instance[ "ITEMUSE_END" ], m_item.Name );

        InitInternalLabel ();
        InitInternalButton ();

        if ( m_item.UseType == ItemUseType.RecoveryActionPt )
        {
            Buttons [ "ReturnButton" ].gameObject.SetActive ( true );
            Labels [ "PGM_Return" ].text = Localization.instance [ "ITEMUSE_BUTTON_MISSION" ];
            m_didTapReturnDelegate = DidTapMission;
            
        }
        else if ( m_item.UseType == ItemUseType.RecoveryGamePt )
        {
            Buttons [ "ReturnButton" ].gameObject.SetActive ( true );
            Labels [ "PGM_Return" ].text = Localization.instance [ "ITEMUSE_BUTTON_RAID" ];
            m_didTapReturnDelegate = DidTapRaid;
        }
        else if ( m_item.UseType == ItemUseType.RecoveryOwnerVSPt ) 
        {
            Buttons [ "ReturnButton" ].gameObject.SetActive ( true );
            Labels [ "PGM_Return" ].text = Localization.instance [ "ITEMUSE_BUTTON_OWNERVS" ];
            m_didTapReturnDelegate = DidTapOwnerVS;
        }
        else
        {
            Buttons [ "ReturnButton" ].gameObject.SetActive ( false );
            var pos = Buttons [ "CloseButton" ].transform.localPosition;
            // With the return button hidden, the close button is moved to x = 12.
            pos.x = 12f;
            Buttons [ "CloseButton" ].transform.localPosition = pos;
        }
    }

    private void DidTapClose ()
    {
        EndProc ();
    }

    private void EndProc ()
    {
        if ( m_didEnd != null )
        {
            m_didEnd ();
        }

        // didEnd runs before the destroy, so the callback still sees the dialog as existing.
        UnityEngine.GameObject.Destroy ( base.gameObject );
    }

    #endregion

    #region Action

    private void DidTapReturn ()
    {
        if(m_didTapReturnDelegate == null) return;

        m_didTapReturnDelegate();
    }

    private void DidTapMission ()
    {
        this.IsEnableButton = false;
        YTSScreenNavigator.SharedInstance.GoToSceneMission ( false, ( bSuccess ) => {
            // The navigation result can arrive after the dialog has been destroyed, so it returns
            // without touching it.
            if ( IsDestroyed ) 
                return; // BackKeyゥボタンを押されたとき

            // When the jump succeeds, the buttons are turned back on; when it fails, the dialog
            // closes through EndProc.
            if ( bSuccess )
            {
                // 選択ボタンの解除
                this.IsEnableButton = true;
            }
            else
            {
                EndProc ();
            }
        } );
    }

    private void DidTapRaid ()
    {
        this.IsEnableButton = false;
        YTSScreenNavigator.SharedInstance.GoToSceneRaid ( ( bSuccess ) => {
            if ( IsDestroyed ) 
                return; // BackKeyゥボタンを押されたとき

            if ( bSuccess )
            {
                // 選択ボタンの解除
                this.IsEnableButton = true;
            }
            else
            {
                EndProc ();
            }
        } );
    }

    private void DidTapOwnerVS ()
    {
        this.IsEnableButton = false;
        // Same pattern as DidTapMission, opening owner versus in Top mode.
        YTSScreenNavigator.SharedInstance.GoToSceneOwnerVersus ( ( bSuccess ) => {
            if ( IsDestroyed ) 
                return; // BackKeyゥボタンを押されたとき
            
            if ( bSuccess )
            {
                // 選択ボタンの解除
                this.IsEnableButton = true;
            }
            else
            {
                EndProc ();
            }
        }, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Top );
    }

    #endregion
}

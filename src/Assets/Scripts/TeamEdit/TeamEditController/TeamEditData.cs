using System;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// 編成画面の共通データ.
/// </summary>
public class TeamEditData : DispDetailDispatcher
{
    /// <summary>
    /// モード.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// 野手編成.
        /// </summary>
        Fielder,

        /// <summary>
        /// 打順編成.
        /// </summary>
        BattingOrder,

        /// <summary>
        /// 投手編成.
        /// </summary>
        Pitcher,

        /// <summary>
        /// チームカラー編成.
        /// </summary>
        TeamColor,

        /// <summary>
        /// チーム分析.
        /// </summary>
        Analysis,
        
        /// <summary>
        /// 選手変更.
        /// </summary>
        ChangePlayer,
    }

    /// <summary>
    /// 現在のモード.
    /// </summary>
    private Mode m_nowMode;
    /// <summary>
    /// Read-only from outside; the mode changes only through ChangeMode, so DidChangeMode is always
    /// raised.
    /// </summary>
    public Mode NowMode
    {
        get
        {
            return m_nowMode;
        }
    }
    
    /// <summary>
    /// モードを変更する.
    /// </summary>
    /// <param name="mode">モード.</param>
    public void ChangeMode(Mode mode)
    {
        // The mode is stored before the event is raised, so handlers that read NowMode see the new
        // value. The event fires even when the mode is unchanged.
        m_nowMode = mode;

        if (DidChangeMode != null)
        {
            DidChangeMode(mode);
        }
    }
    
    /// <summary>
    /// 現在のオーダーのセットタイプ.
    /// </summary>
    public TeamSet.SetSourceType NowSetSourceType { get; private set; }
    public TeamSet TeamSet
    {
        get
        {
            // Looked up on every access rather than cached, so it always follows the current
            // NowSetSourceType.
            return YTSApp.SharedInstance.MyUser.GetTeamSet(NowSetSourceType);
        }
    }
    public TeamColor TeamColor
    {
        get
        {
            return YTSApp.SharedInstance.MyUser.GetTeamColor(NowSetSourceType);
        }
    }
    /// <summary>
    /// オーダーのセットタイプを変更する
    /// </summary>
    /// <param name="sourceType">切り替え後のセットタイプ</param>
    public void ChangeSetSourceType(TeamSet.SetSourceType sourceType)
    {
        // Selecting the type that is already current returns early and skips the reload.
        if (NowSetSourceType == sourceType)
        {
            return;
        }
        NowSetSourceType = sourceType;
        
        // 内部のチームセットのロードを一度行っておく.
        YTSApp.SharedInstance.MyUser.GetTeamSet(NowSetSourceType);
    }
    


    /// <summary>
    /// 編成選手選択初期カード
    /// </summary>
    public OwnPlayerCard ChangeTargetMember { get; private set; }


    /// <summary>
    /// 選手変更を開始する
    /// </summary>
    /// <param name="targetMember">編成対象カード</param>
    public void PushModeToChangePlayer(OwnPlayerCard targetMember)
    {
        ChangeTargetMember = targetMember;
        // Only one return mode is kept. Pushing while already in ChangePlayer records
        // ChangePlayer, and PopMode then stays in ChangePlayer.
        m_returnMode = m_nowMode;
        ChangeMode(Mode.ChangePlayer);
    }

    /// <summary>
    /// Screenのモードを元に戻します。
    /// </summary>
    public void PopMode()
    {
        // Without an earlier push, m_returnMode is the enum default, Fielder.
        ChangeMode(m_returnMode);
    }

    private Mode m_returnMode;
    public event Action<Mode> DidChangeMode;

    // 入れ替えが行われたプレイヤー一覧
    public List<OwnPlayerCard> ChangedMemberList = new List<OwnPlayerCard>();
}

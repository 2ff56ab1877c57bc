/*
 * Holds the detail-display flag for list screens. It starts from the current user's setting at
 * construction, saves each real change back to the user, and notifies subscribers through
 * DidChangeDetailEvent.
 */
using System;

/// <summary>
/// 選手の詳細を２次画面（選手者リスト・選手登録）のコールバック管理クラス
/// </summary>
public class DispDetailDispatcher
{
    bool m_bDispDetail;

    public DispDetailDispatcher()
    {
        m_bDispDetail = YTSApp.SharedInstance.MyUser.IsDispDetail;
    }
    
    public event Action<bool> DidChangeDetailEvent;
    public bool IsDispDetail
    {
        get { return m_bDispDetail; }
        set
        {
            // 値に変更がない場合はコールバックは呼ばない．
            if (m_bDispDetail == value)
            {
                return;
            }

            m_bDispDetail = value;

            // ユーザへの値の保存．
            YTSApp.SharedInstance.MyUser.IsDispDetail = value;

            // コールバック
            if (DidChangeDetailEvent != null)
            {
                DidChangeDetailEvent(value);
            }
        }
    }

    /// <summary>
    /// コールバックイベント発火(カードサイズ変更のみ時でも使用)
    /// </summary>
    public void SendEvent() {
        // Fires even when nothing has changed, passing the current flag.
        if (DidChangeDetailEvent != null)
        {
            DidChangeDetailEvent(IsDispDetail);
        }
    }
}

/*
 * Confirmation dialog that shows team power before and after the chosen recommendation and applies
 * it. Init reads the current totals from the controller's CommonData and the results from its
 * Runner. It then calls ApplyRecommend on the controller and adds the finish view, whose close
 * button ends the controller with true.
 */
using PELDETRO;
using UnityEngine;

/// <summary>
/// おすすめチーム編成確認ダイアログ.
/// </summary>
public class Dialog_TeamEdit_RecommendDetail : MCView
{
    /// <summary>
    /// 内部ビュー.
    /// </summary>
    private GameObject m_view;

    /// <summary>
    /// 呼び出し元コントローラ.
    /// </summary>
    TeamRecommendSController m_ctrl;

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_view != null)
        {
            Destroy(m_view);
            m_view = null;
        }
        m_ctrl = null;
        base.OnDestroy();
    }

    /// <summary>
    /// 表示初期化.
    /// </summary>
    /// <param name="ctrl">呼び出し元コントローラ.</param>
    public void Init(TeamRecommendSController ctrl)
    {
        m_ctrl = ctrl;

        InitInternalLabel();
        // InitInfoLabel runs before ApplyRecommend changes the user's card list, so the before
        // values are read first.
        InitInfoLabel();

        Labels["PGM_Message"].text = Localization.instance["TEAM_RECOMMEND_DIALOG_MSG_BEFORE"];

        m_ctrl.ApplyRecommend();

        InitDispFinish();
    }
    
    /// <summary>
    /// 情報ラベル表示初期化.
    /// </summary>
    private void InitInfoLabel()
    {
        // The title key uses the numeric value of LastRunMode, while the finish message key uses
        // its name.
        Labels["PGM_Title"].text = Localization.instance["TEAM_RECOMMEND_TYPE_" + ((int)m_ctrl.Runner.LastRunMode)];

        PELDETRO.TeamSet before = m_ctrl.CommonData.TeamSet;
        // {0,6} right-aligns each value in six characters; for example, 850 becomes three spaces
        // followed by 850.
        Labels["PGM_TotalBefor"].text = string.Format("{0,6}", before.TotalPower);
        Labels["PGM_BatterBefor"].text = string.Format("{0,6}", before.FielderPower);
        Labels["PGM_PitcherBefor"].text = string.Format("{0,6}", before.PitcherPower);

        PELDETRO.RecommendTeamEdit after = m_ctrl.Runner.Info;

        Labels["PGM_TotalAfter"].text = GetValueStr(before.TotalPower, after.TotalPower);
        Labels["PGM_BatterAfter"].text = GetValueStr(before.FielderPower, after.FielderPower);
        Labels["PGM_PitcherAfter"].text = GetValueStr(before.PitcherPower, after.PitcherPower);
    }

    /// <summary>
    /// 変更量文字列取得.
    /// </summary>
    /// <returns>変更量文字列.</returns>
    /// <param name="before">変更前.</param>
    /// <param name="after">変更後.</param>
    static string GetValueStr(int before, int after)
    {
        // Colors the new value by direction using NGUI color markup: a higher value gets an up
        // arrow and FFC000, a lower value a down arrow and 00FFFF, and an equal value stays white
        // with no mark. For example, before 100 and after 120 gives [FFC000]   120↑[-].
        string mark = string.Empty;
        string colorCode = "FFFFFF";
        if (before < after)
        {
            mark = "↑";
            colorCode = "FFC000";
        }
        else if (before > after)
        {
            mark = "↓";
            colorCode = "00FFFF";
        }

        return string.Format("[{2}]{0,6}{1}[-]", after, mark, colorCode);
    }

    /// <summary>
    /// 終了表示初期化.
    /// </summary>
    private void InitDispFinish()
    {
        // Replaces the message set in Init, so only this after text stays on the label.
        Labels["PGM_Message"].text = Localization.instance["TEAM_RECOMMEND_DIALOG_MSG_AFTER"];

        GameObject obj = MCUIManager.CreateChild(gameObject, Resources.Load("_TeamEdit/_Recommend/View_RecommendDetail_Finish") as GameObject);
        MCSimpleView view = obj.GetComponent<MCSimpleView>();

        view.InitLabel();
        var changeSpeedExtension = view.Labels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension>();
        // The key appends the enum name; for example, ForPower gives
        // TEAM_RECOMMEND_DIALOG_MSG_AFTER_S_ForPower.
        changeSpeedExtension.Play(Localization.instance["TEAM_RECOMMEND_DIALOG_MSG_AFTER_S_" + m_ctrl.Runner.LastRunMode]);

        view.InitButton();
        // The finish view's close button targets this dialog's GameObject.
        view.Buttons["CloseButton"].target = gameObject;
    }

    /// <summary>
    /// 閉じる がタップされた.
    /// </summary>
    private void DidTapClose()
    {
        // Reports the recommendation as applied and ends the controller.
        m_ctrl.EndProc(true);
    }
}

/*
 * Wires the one-run and eleven-run buttons of an SPGacha. Init stores the gacha and callbacks and
 * writes price labels from its One and Eleven entries. Each tap checks the user's points: when
 * they are short it opens the SP shortage dialog, otherwise it runs that entry through the base
 * class as a point run. DidTapRaid moves to the raid scene.
 */
using System;
using PELDETRO;

/// <summary>
/// SPガチャ1回・11連ボタン管理クラス
/// </summary>
public class View_ListItem_ScoutButtonSP : View_ListItem_ScoutButtonBase
{
    private SPGacha m_gacha;

    /// <summary>初期化</summary>
    /// <param name="gacha">表示するガチャ情報</param>
    public void Init(SPGacha gacha, Action<ExecSpecialGacha> willOpenCloseResult, Func<bool> isCanExecGachaFunc)
    {
        InitInternal(isCanExecGachaFunc);
        m_gacha = gacha;
        m_willOpenCloseResult = willOpenCloseResult;
        InitInternalLabel();
        InitInternalButton();
        InitInternalSprite();
        InitLabel();
    }

    /// <summary>ガチャボタンのラベル初期化</summary>
    private void InitLabel()
    {
        InitLabelPoint(m_gacha.One);
        // Only the one-run entry gets first-run sale handling; the eleven-run entry always shows
        // its normal price.
        Labels[ "PGM_PriceLabel_Eleven" ].text = string.Format(Localization.instance["SPECIALSCOUT_PRICE_2"], 1);
        Labels[ "PGM_PriceNum_Eleven"   ].text = string.Format("{0}", m_gacha.Eleven.NormalUsePoint);
        Labels[ "PGM_PointButton11"     ].text = string.Format(Localization.instance["SPECIALSCOUT_BUTTON_PT"], m_gacha.Eleven.ExeCount);
    }

    /// <summary>１回応援ボタン押下時の処理</summary>
    private void DidTapOne()
    {
        ExecGacha(m_gacha.One);
    }

    /// <summary>
    /// ３回応援ボタン押下時の処理
    /// </summary>
    private void DidTapEleven()
    {
        ExecGacha(m_gacha.Eleven);
    }
    
    private void ExecGacha(Gacha gacha)
    {
        if(!YTSApp.SharedInstance.MyUser.IsCanExecGachaForPoint(gacha))
        {
            Dialog_LackOfSP.Create();
            return;
        }

        ExecGacha(gacha, ExecSpecialGacha.ExecType.Point);
    }

    /// <summary>レイド画面へ遷移させる</summary>
    private void DidTapRaid()
    {
        YTSScreenNavigator.SharedInstance.GoToSceneRaid( delegate(bool a){} );
    }
}
